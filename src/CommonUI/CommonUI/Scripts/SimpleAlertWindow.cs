/*
 * A popup alert built on the AlertNode layout, with optional confirm and cancel callbacks. The
 * constructors only store the title, content, button mode and caption, and OnInit applies them and
 * wires the buttons. Confirm, the close button and cancel each close the window unless a stay flag
 * is set. Each callback is cleared after its first run, so it fires at most once even when
 * CloseWindowDoEvent also triggers the cancel path.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace CommonUI
{
	public class SimpleAlertWindow : PopupWindow<AlertNode>
	{
		public event AlertWindowOkEvent _okEvent;
    public event AlertWindowOkEvent _cancelEvent;
    /// <summary>
    /// When true, cancel or confirm runs its callback without closing the window.
    /// </summary>
    public bool stayAfterCancelEvent = false;
    public bool stayAfterConfirmEvent = false;

    public AlertConfirmButton ConfirmButton { get { return this.mainNode.adapterNode.contentNode.confirmButton; } }
    public AlertCancelButton CancelButton { get { return this.mainNode.adapterNode.contentNode.cancelButton; } }
    
    private string _title;
    private string _content;
    private string _okBtnTitle;
    private SimpleAlertWindowType _type;

    public SimpleAlertWindow(string title, string content)
    {
      this.updateView(title, content, SimpleAlertWindowType.OnlyOkBtn, null);
      this._okEvent = null;
      this._cancelEvent = null;
    }

    public SimpleAlertWindow(string title, string content, AlertWindowOkEvent okEvent = null)
    {
			this.updateView(title, content, SimpleAlertWindowType.OnlyOkBtn, null);
			this._okEvent = okEvent;
			this._cancelEvent = null;
    }

    /// <summary>
    /// Unlike the two overloads above, this one selects the two-button ConfirmBtn mode.
    /// </summary>
    public SimpleAlertWindow(string title, string content, AlertWindowOkEvent okEvent = null, AlertWindowOkEvent cancelEvent = null)
    {
			this.updateView(title, content, SimpleAlertWindowType.ConfirmBtn);
			this._okEvent = okEvent;
			this._cancelEvent = cancelEvent;
    }

    public SimpleAlertWindow(string title, string content, SimpleAlertWindowType type = SimpleAlertWindowType.OnlyOkBtn, AlertWindowOkEvent okEvent = null, AlertWindowOkEvent cancelEvent = null, string okBtnTitle = null)
		{
			this.updateView(title, content, type, okBtnTitle);
			this._okEvent = okEvent;
			this._cancelEvent = cancelEvent;
    }

    /// <summary>
    /// Sets which package resource the window loads and stores the view state. Nothing on screen
    /// changes until OnInit.
    /// </summary>
    private void updateView(string title, string content, SimpleAlertWindowType type, string okBtnTitle = null)
    {
      this.PackageName = "CommonUI";
      this.ResourceName = "AlertNode";

      this._title = title;
      this._content = content;
      this._type = type;
      this._okBtnTitle = okBtnTitle;
    }

		/// <summary>
		/// Any close that passes through here also runs the cancel callback, unless that callback
		/// already ran and was cleared.
		/// </summary>
		public override void CloseWindowDoEvent(OnRemovedFromStageEvent removedFromStageEvent = null)
		{
			base.CloseWindowDoEvent(removedFromStageEvent );
			DoCancelEvent();
		}

    public override void Dispose()
		{
			base.Dispose();
		}

		protected override void OnInit()
		{
			base.OnInit();
            
			this.mainNode.adapterNode.contentNode.confirmButton.status.selectedPage = "ok";
      this.mainNode.adapterNode.contentNode.confirmButton.onClick.Add(this.OkEvent);
      this.mainNode.adapterNode.contentNode.cancelButton.onClick.Add(CancelEvent);
      // The close button is wired to OkEvent, so closing with it runs the confirm callback, not
      // the cancel one.
      this.mainNode.adapterNode.contentNode.closeButton.onClick.Add(OkEvent);

			// Any type other than OnlyOkBtn or ConfirmBtn falls through to the noBtn page.
			if (_type == SimpleAlertWindowType.OnlyOkBtn)
			{
				this.mainNode.adapterNode.contentNode.status.selectedPage = "onlyOkBtn";
			}
			else if (_type == SimpleAlertWindowType.ConfirmBtn)
			{
				this.mainNode.adapterNode.contentNode.status.selectedPage = "confirmBtn";
			}
			else
			{
				this.mainNode.adapterNode.contentNode.status.selectedPage = "noBtn";
			}
            
			// A null title or content becomes an empty string, which clears the layout's default
			// text.
			this.mainNode.adapterNode.contentNode.background.text = (this._title == null ? "" : this._title);
			this.mainNode.adapterNode.contentNode.contentLabel.text = (this._content == null ? "" : this._content);

      if (this._okBtnTitle != null) {
        this.mainNode.adapterNode.contentNode.confirmButton.title = this._okBtnTitle;
      }
    }

    /// <summary>
    /// Writes straight to the label through mainNode, unlike the constructors. A null content is
    /// stored but leaves the label unchanged.
    /// </summary>
    public void SetViewContent(string content) {
      this._content = content;
      if (this._content != null) {
        this.mainNode.adapterNode.contentNode.contentLabel.text = this._content;
      }
    }
    
    /// <summary>
    /// With stayAfterConfirmEvent true the window stays open, but the callback is still cleared, so
    /// a second click does nothing.
    /// </summary>
    private void OkEvent()
		{
			if (!stayAfterConfirmEvent)
			CloseBtnEvent();
			
			if (this._okEvent != null)
			{
				this._okEvent();
				this._okEvent = null;
			}
    }

    private void CancelEvent() {
      if (!stayAfterCancelEvent)
        CloseBtnEvent();
      DoCancelEvent();
    }

    private void DoCancelEvent() {
      if (this._cancelEvent != null) {
        this._cancelEvent();
        this._cancelEvent = null;
      }
    }
  }
}
