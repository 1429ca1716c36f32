/*
 * A single-button confirmation popup. The constructor only records the texts and the callback, and
 * OnInit writes them into the AlertSurePopupNode's adapter and hooks up the confirm button. A
 * click closes the window and then runs the callback once.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace CommonUI
{
	public class AlertSurePopupWindow : PopupWindow<AlertSurePopupNode>
	{
		private string _title;
		private string _content;
		private string _btnText;

		public event AlertWindowOkEvent _okEvent;
		
		public AlertConfirmButton ConfirmButton;

		private bool _showCloseBtn;
		
		public AlertSurePopupWindow(string title, string content, string btnText = "sure", bool showCloseBtn = true, AlertWindowOkEvent okEvent = null)
		{
            this.PackageName = "CommonUI";
            this.ResourceName = "AlertSurePopupNode";
			
            this._title = title;
            this._content = content;
            // The button caption is localized here, at construction, while the title and content
            // are used as given.
            this._btnText = Common.LocalizedStringForKey(btnText, true);
            this._showCloseBtn = showCloseBtn;
			
			this._okEvent += okEvent;
		}
		
		public override void Dispose()
		{
			base.Dispose();
		}

		protected override void OnInit()
		{
			base.OnInit();

			this.ConfirmButton = this.mainNode.adapterNode.confirmButton;
			this.ConfirmButton.title = this._btnText;
			this.ConfirmButton.status.selectedPage = "sure";
			
			this.ConfirmButton.onClick.Add(this.SureEvent);
			
			// A null title or content keeps whatever text the layout already has.
			if (this._title != null)
			{
				this.mainNode.adapterNode.background.text = this._title;
			}
			if (this._content != null)
			{
				this.mainNode.adapterNode.contentLabel.text = this._content;
			}
		}

		/// <summary>
		/// Closes first, then invokes and clears the callback so that it runs at most once.
		/// </summary>
		private void SureEvent()
		{
			CloseBtnEvent();
			
			if (this._okEvent != null)
			{
				this._okEvent();
				this._okEvent = null;
			}
		}
	}
}
