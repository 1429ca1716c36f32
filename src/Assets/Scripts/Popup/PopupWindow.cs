/*
 * Base class for modal popups built from a FairyGUI package component of type T. OnInit creates
 * contentPane from PackageName and ResourceName, sizes it for notched screens and exposes it as
 * mainNode. DoShowAnimation plays the tween chosen by windowAniType, and OnShown then wires the
 * close buttons and turns touch and quitting back on. CloseBtnEvent unhooks those buttons and
 * ClosePopupWindow hides the window; the onRemovedFromStage handler then runs any stored callback,
 * posts hide notifications and, when CheckPopup is set, lets PopupManager continue.
 */
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;

/// <summary>
/// Parameterless callback stored by CloseWindowDoEvent and run once when the window leaves the
/// stage.
/// </summary>
public delegate void OnRemovedFromStageEvent();

public class PopupWindow<T> : Window, IPopupWindow where T:GComponent
{
    /// <summary>
    /// Selects both the show and the hide tween. Any value other than Normal, Small or Middle falls
    /// through to the Full variants.
    /// </summary>
    protected WindowAniType windowAniType;
    /// <summary>
    /// Modal layer alpha applied in OnInit, and applied again when this window becomes the next one
    /// after another window closes.
    /// </summary>
    private float _backgroundAlpha = 0.8f;
    protected T _mainNode;

    /// <summary>
    /// Length of the last show tween in seconds, set only when a show animation runs. Middle stores
    /// a fixed 0.5 that matches the sum of its steps.
    /// </summary>
    public float DoShowAnimationTime;

    /// <summary>
    /// Read after the window is removed from stage: when true, PopupManager is told to continue its
    /// popup handling. ClosePopupWindow overwrites it with its own argument.
    /// </summary>
    public bool CheckPopup = true;
    /// <summary>
    /// When false, the notch layout in OnInit is skipped and contentPane simply fills the root.
    /// </summary>
    public bool NeedCheckIsBang = true;
    public bool ClosePopupTriggerGuide = true;
    public bool OnShowPopupTriggerGuide = true;
    /// <summary>
    /// When false, the show tween is skipped and OnShown runs straight away.
    /// </summary>
    public bool HadPopupAni = true;
    /// <summary>
    /// Sound effect passed to GameSoundManager.playSFX at the start of every show animation.
    /// </summary>
    protected string PopupWindowSFX;

    public T mainNode
    {
        get { return _mainNode; }
    }

    public GComponent MainNode
    {
        get { return _mainNode as GComponent; }
    }

    public bool HasBackgroundAlphaChannel
    {
        get;
        set;
    }
    public string PackageName
    {
        get;
        set;
    }

    public string ResourceName
    {
        get;
        set;
    }

    public float BackgroundAlpha { get {
            return _backgroundAlpha;
        }
        set {
            _backgroundAlpha = value;
        }
    }

    public bool CanAppQuit { get; set; }

    public bool ProhibitAppQuit { get; set; }

    public bool OnShowWindow { get; set; }

    public bool CanShowTopResource { get; set; }

    /// <summary>
    /// Single-slot callback: addRemovedFromStageEvent replaces it rather than adding to it, so only
    /// the last callback set before removal runs, and passing null clears it.
    /// </summary>
    public event OnRemovedFromStageEvent _removedFromStageEvent;

    public EducationUI.EducationNode educationNode;
    public EducationData educationData;
    public PopupWindow()
    {
        educationNode = EducationUI.EducationNode.Instance;
        // The null-conditional access leaves educationData null when EducationNode.Instance is
        // null, which subclasses must allow for.
        educationData = educationNode?.mainData;
    }

    public void CheckDoRemovedFromStageEvent()
    {
        if (_removedFromStageEvent != null)
        {
            _removedFromStageEvent();
            // Cleared after it runs, so a later removal from stage does not call it a second time.
            _removedFromStageEvent = null;
        }
    }

    public virtual void CloseWindowDoEvent(OnRemovedFromStageEvent removedFromStageEvent = null)
    {
        // The callback is stored before closing so that it is already in place when the hide
        // removes the window from stage.
        addRemovedFromStageEvent(removedFromStageEvent);
        CloseBtnEvent();
    }

    public virtual void addRemovedFromStageEvent(OnRemovedFromStageEvent removedFromStageEvent = null)
    {
        _removedFromStageEvent = removedFromStageEvent;
    }

    public bool CanQuit()
    {
        // ProhibitAppQuit is set in OnInit and cleared in OnShown, so quitting is refused during
        // the show tween and otherwise follows CanAppQuit.
        if (ProhibitAppQuit)
        {
            return false;
        }
        return CanAppQuit;
    }

    public override void Dispose()
    {
        educationNode = null;
        educationData = null;
        // Detaches the handler added in OnInit so a disposed window no longer reacts to stage
        // removal.
        onRemovedFromStage.Remove(OnRemovedFromStageEvent);
        base.Dispose();
    }

    public virtual void OnRemovedFromStageEvent()
    {
        CheckDoRemovedFromStageEvent();
        NotificationCenter.Default.Post("PopupWindowWillHideNotification", null, ResourceName, false);
        // CheckPopup holds the value last passed to ClosePopupWindow, so the closing caller
        // decides whether PopupManager runs its next popup steps.
        if (CheckPopup)
        {
            SingletonData<PopupManager>.Instance.TriggerAniOption();
            SingletonData<PopupManager>.Instance.CheckPopupOption(false);
            SingletonData<PopupManager>.Instance.TriggerPopupOption(true);
        }
        if (ClosePopupTriggerGuide)
        {
            NotificationCenter.Default.Post("PopupWindowOnHideNotification", null, ResourceName, false);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        // Paired with increaseMultiTouchCount in HideImmediately.
        Global.Instance.decreaseMultiTouchCount();
	    GRoot.inst.modalLayer.alpha = BackgroundAlpha;
        // Touch stays off and quitting stays prohibited until OnShown, so input during the show
        // tween is ignored and CanQuit returns false.
        touchable = false;
        CanAppQuit = true;
        ProhibitAppQuit = true;
        modal = true;
        onRemovedFromStage.Add(OnRemovedFromStageEvent);
        HasBackgroundAlphaChannel = true;
        // PackageName and ResourceName must already be set at this point; the subclasses assign
        // them in their constructors.
        contentPane = UIPackage.CreateObject(PackageName, ResourceName).asCom;

        OnShowWindow = false;
        // On notched screens with an adapterNode child, the pane keeps the full root size and only
        // adapterNode is shrunk and shifted below the top inset. Without that child, the pane
        // itself is shrunk and the window is moved down. Example: root height 1000 with insets 40
        // top and 30 bottom gives a 930-high area placed at y 40.
        if (Global.Instance.isBang && NeedCheckIsBang)
        {
            GObject adapterNode = contentPane.GetChild("adapterNode");
            if (adapterNode != null)
            {
                contentPane.size = Global.Instance.GRootWH;
                adapterNode.SetSize(Global.Instance.GRootWH.x, Global.Instance.GRootWH.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
	            adapterNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            }
            else
            {
                contentPane.SetSize(Global.Instance.GRootWH.x, Global.Instance.GRootWH.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
	            xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            }
        }
        else
        {
            contentPane.size = Global.Instance.GRootWH;
        }
        // mainNode is null when the created component is not a T, and subclass code that reads
        // mainNode depends on this cast.
        _mainNode = contentPane as T;
    }

    protected override void DoShowAnimation()
    {
        if (HadPopupAni)
        {
            ShowAnimation(OnShown);
        }
        else
        {
            OnShown();
        }
    }

    protected virtual void ShowAnimation(TweenCallback callback)
    {
		GameSoundManager.playSFX(PopupWindowSFX);
        if (windowAniType == WindowAniType.Normal)
        {
            NormalShowAnimation(callback);
        }
        else if (windowAniType == WindowAniType.Small)
        {
            SmallShowAnimation(callback);
        }
        else if (windowAniType == WindowAniType.Middle)
        {
            MiddleShowAnimation(callback);
        }
        else
        {
            FullShowAnimation(callback);
        }
    }

    /// <summary>
    /// Scales from 0.6 to 1.05 while fading in over 1/6 s, then settles to 1 in 0.125 s before
    /// calling back, about 0.29 s in total. Small and Full use the identical tween.
    /// </summary>
    protected virtual void NormalShowAnimation(TweenCallback callback)
    {
        this.SetPivot(0.5f, 0.5f);
        this.SetScale(0.6f, 0.6f);
        alpha = 0;
        DG.Tweening.Sequence sequence = FairyGUIAction.CreateSequence(this, false);
        // OnUpdate refreshes the batching state on every step because scale and alpha change each
        // frame.
        sequence.Append(GObjectConvert.DoTweenScale(this, new Vector2(1.05f, 1.05f), 0.16666667f)).Join(GObjectConvert.DoTweenFade(this, 1, 0.16666667f)).Append(GObjectConvert.DoTweenScale(this, new Vector2(1, 1), 0.125f)).OnComplete(callback).OnUpdate(() =>
        {
            InvalidateBatchingState();
        });
        DoShowAnimationTime = sequence.Duration();
    }

    protected virtual void SmallShowAnimation(TweenCallback callback)
    {
        this.SetPivot(0.5f, 0.5f);
        this.SetScale(0.6f, 0.6f);
        alpha = 0;
        DG.Tweening.Sequence sequence = FairyGUIAction.CreateSequence(this, false);
        sequence.Append(GObjectConvert.DoTweenScale(this, new Vector2(1.05f, 1.05f), 0.16666667f)).Join(GObjectConvert.DoTweenFade(this, 1, 0.16666667f)).Append(GObjectConvert.DoTweenScale(this, new Vector2(1, 1), 0.125f)).OnComplete(callback).OnUpdate(() =>
        {
            InvalidateBatchingState();
        });
        DoShowAnimationTime = sequence.Duration();
    }

    /// <summary>
    /// Starts at scale 0.35, 800 below its resting y, invisible and with the modal layer cleared.
    /// After a 1/6 s delay it fades in, grows to 1.03 and rises to 140 above rest. The sequence
    /// waits about 0.233 s, calls MiddleShowAnimationHook, waits 0.1 s and then eases to scale 1 at
    /// the resting y. The steps add up to about 0.5 s.
    /// </summary>
    protected virtual void MiddleShowAnimation(TweenCallback callback)
    {
        this.SetPivot(0.5f, 0.5f);
        this.SetScale(0.35f, 0.35f);
        // The resting y is captured before the 800 offset, so the rise, the overshoot and the
        // settle all target positions relative to it.
        float y = this.y;
        this.y = y + 800;
        alpha = 0;

        GRoot.inst.modalLayer.alpha = 0;
        // The modal layer fades back to BackgroundAlpha with the same delay and duration as the
        // window.
        GRoot.inst.modalLayer.TweenFade(BackgroundAlpha, 0.1666666f).SetDelay(0.1666666f);
        TweenFade(1, 0.1666666f).SetDelay(0.1666666f);
        TweenScale(new Vector2(1.03f, 1.03f), 0.1666666f).SetDelay(0.1666666f);
        TweenMoveY(y - 140, 0.1666666f).SetDelay(0.1666666f);
        DG.Tweening.Sequence sequence = FairyGUIAction.CreateSequence(this, false);
        sequence.AppendInterval(0.1666666f + 0.0666666f);
        sequence.AppendCallback(MiddleShowAnimationHook);
        sequence.AppendInterval(0.1f);
        sequence.Append(GObjectConvert.DoTweenScale(this, new Vector2(1f, 1f), 0.1666666f)).Join(GObjectConvert.DoTweenMoveY(this, y, 0.1666666f)).OnComplete(callback).OnUpdate(() =>
        {
            InvalidateBatchingState();
        });
        DoShowAnimationTime = 0.5f;
    }

    /// <summary>
    /// Empty hook for subclasses, called after the Middle show has overshot and before it settles.
    /// </summary>
    protected virtual void MiddleShowAnimationHook()
    {

    }

    protected virtual void FullShowAnimation(TweenCallback callback)
    {
        this.SetPivot(0.5f, 0.5f);
        this.SetScale(0.6f, 0.6f);
        alpha = 0;
        DG.Tweening.Sequence sequence = FairyGUIAction.CreateSequence(this, false);
        sequence.Append(GObjectConvert.DoTweenScale(this, new Vector2(1.05f, 1.05f), 0.16666667f)).Join(GObjectConvert.DoTweenFade(this, 1, 0.16666667f)).Append(GObjectConvert.DoTweenScale(this, new Vector2(1, 1), 0.125f)).OnComplete(callback).OnUpdate(() =>
        {
            InvalidateBatchingState();
        });
        DoShowAnimationTime = sequence.Duration();
    }

    protected override void DoHideAnimation()
    {
        if (windowAniType == WindowAniType.Normal)
        {
            NormalDoHideAnimation();
        }
        else if (windowAniType == WindowAniType.Small)
        {
            SmallDoHideAnimation();
        }
        else if (windowAniType == WindowAniType.Middle)
        {
            MiddleDoHideAnimation();
        }
        else
        {
            FullDoHideAnimation();
        }
    }

    /// <summary>
    /// Shrinks to 0.6 and fades out together over 0.0625 s, then calls HideImmediately to remove
    /// the window.
    /// </summary>
    protected virtual void NormalDoHideAnimation()
    {
        DG.Tweening.Sequence sequence = FairyGUIAction.CreateSequence(this, false);
        sequence.Join(GObjectConvert.DoTweenScale(this, new Vector2(0.6f, 0.6f), 0.125f / 2)).Join(GObjectConvert.DoTweenFade(this, 0, 0.125f / 2)).AppendCallback(HideImmediately).OnUpdate(() =>
        {
            InvalidateBatchingState();
        });
    }

    protected virtual void SmallDoHideAnimation()
    {
        DG.Tweening.Sequence sequence = FairyGUIAction.CreateSequence(this, false);
        sequence.Join(GObjectConvert.DoTweenScale(this, new Vector2(0.6f, 0.6f), 0.125f / 2)).Join(GObjectConvert.DoTweenFade(this, 0, 0.125f / 2)).AppendCallback(HideImmediately).OnUpdate(() =>
        {
            InvalidateBatchingState();
        });
    }

    /// <summary>
    /// Grows to 1.05 and rises 140 over 1/6 s. It then fades the window and modal layer out while
    /// shrinking to 0.35 and dropping to 800 below the start y, and ends in HideImmediately after
    /// about 1/3 s.
    /// </summary>
    protected virtual void MiddleDoHideAnimation()
    {
        float y = this.y;
        TweenScale(new Vector2(1.05f, 1.05f), 0.1666666f);
        TweenMoveY(y - 140, 0.1666666f);
        DG.Tweening.Sequence sequence = FairyGUIAction.CreateSequence(this, false);
        sequence.AppendInterval(0.1666666f);
        sequence.AppendCallback(() =>
        {
            GRoot.inst.modalLayer.TweenFade(0, 0.1666666f);
            TweenFade(0, 0.1666666f);
        });
        // Join places these tweens at the time position of the preceding callback, so they run
        // alongside the fades started there.
        sequence.Join(GObjectConvert.DoTweenScale(this, new Vector2(0.35f, 0.35f), 0.1666666f)).Join(GObjectConvert.DoTweenMoveY(this, y + 800, 0.1666666f)).AppendCallback(HideImmediately).OnUpdate(() =>
        {
            InvalidateBatchingState();
        });
    }

    protected virtual void FullDoHideAnimation()
    {
        DG.Tweening.Sequence sequence = FairyGUIAction.CreateSequence(this, false);
        sequence.Join(GObjectConvert.DoTweenScale(this, new Vector2(0.6f, 0.6f), 0.125f / 2)).Join(GObjectConvert.DoTweenFade(this, 0, 0.125f / 2)).AppendCallback(HideImmediately).OnUpdate(() =>
        {
            InvalidateBatchingState();
        });
    }

    protected override void OnShown()
    {
        // Close buttons are looked up on contentPane first, and only inside adapterNode when
        // absent there. CloseBtnEvent repeats the same lookup to remove exactly these handlers.
        string[] closeButtonNameList = new string[] { "closeButton", "fullScreenCloseButton", };
        foreach (string closeButtonName in closeButtonNameList)
        {
            GObject childObject = contentPane.GetChild(closeButtonName);
            if (childObject != null)
            {
                childObject.onClick.Add(CloseBtnEvent);
            }
            else
            {
                GComponent adapterNode = contentPane.GetChild("adapterNode")?.asCom;
                if (adapterNode != null)
                {
                    childObject = adapterNode.GetChild(closeButtonName);
                    if (childObject != null)
                    {
                        childObject.onClick.Add(CloseBtnEvent);
                    }
                }
            }
        }
        SingletonData<PopupManager>.Instance.CheckWindowOcclusionCulling();
        InvalidateBatchingState();
        if (OnShowPopupTriggerGuide)
        {
            NotificationCenter.Default.Post("PopupWindowOnShowNotification", null, ResourceName, false);
        }
        // Now that the show has finished, quitting and input that OnInit turned off are enabled
        // again.
        ProhibitAppQuit = false;
        OnShowWindow = true;
        touchable = true;
        reloadTopResource();
    }

    public void reloadTopResource()
    {
    }

    protected override void OnHide()
    {
    }

    /// <summary>
    /// Removing the handlers before closing keeps them paired with the additions made in OnShown
    /// whenever the window is shown again.
    /// </summary>
    public virtual void CloseBtnEvent()
    {
        string[] closeButtonNameList = new string[] { "closeButton", "fullScreenCloseButton", };
        foreach (string closeButtonName in closeButtonNameList)
        {
            GObject childObject = contentPane.GetChild(closeButtonName);
            if (childObject != null)
            {
                childObject.onClick.Remove(CloseBtnEvent);
            }
            else
            {
                GComponent adapterNode = contentPane.GetChild("adapterNode")?.asCom;
                if (adapterNode != null)
                {
                    childObject = adapterNode.GetChild(closeButtonName);
                    if (childObject != null)
                    {
                        childObject.onClick.Remove(CloseBtnEvent);
                    }
                }
            }
        }
        ClosePopupWindow(CheckPopup);
    }

    protected virtual void ClosePopupWindow(bool checkPopup = true)
    {
        // Forwards with cleanStack false, so only this window hides.
        ClosePopupWindow(false, checkPopup);
    }

    protected virtual void ClosePopupWindow(bool cleanStack, bool checkPopup = true)
    {
        SingletonData<PopupManager>.Instance.CheckWindowOcclusionCulling(this);
        // Stored here and read by OnRemovedFromStageEvent once the hide removes the window from
        // stage.
        CheckPopup = checkPopup;
        CanShowTopResource = false;
        reloadTopResource();
        if (cleanStack)
        {
            // HideAllWindow hides every window PopupManager manages instead of just this one.
            SingletonData<PopupManager>.Instance.HideAllWindow();
        }
        else
        {
            Hide();
        }
        // The modal layer is shared through GRoot, so the window that PopupManager reports as
        // second gets its own BackgroundAlpha restored.
        IPopupWindow nextWindow = SingletonData<PopupManager>.Instance.GetSecondWindow() as IPopupWindow;
        if (nextWindow != null)
        {
            GRoot.inst.modalLayer.alpha = nextWindow.BackgroundAlpha;
            nextWindow.reloadTopResource();
        }
    }

	/// <summary>
	/// Final removal step, reached directly or at the end of every hide tween. It undoes the
	/// multi-touch decrement made in OnInit.
	/// </summary>
	public override void HideImmediately()
	{
        Global.Instance.increaseMultiTouchCount();
		root.HideWindowImmediately(this);
	}
}
