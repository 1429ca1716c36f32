/*
 * Runs a guide step's dialogue as a state machine over NPCGuideStepStatus. StepPrepare loads the
 * configured lines, StepProcess enters ShowInPrepare when there are any, and ProcessUpdateStatus
 * then moves each line through the show-in, text, text-end and show-out phases, while the
 * TextStatus setter fires one-off events on entry. Taps arrive through
 * TouchGuideLayerMaskNotification and either finish the typing or advance. Consecutive lines at
 * the same location reuse the open dialog, and a change of location plays a show-out first. After
 * the last line, the show-out leads to ShowOut, which completes the step.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using GameLib.NotificationCenter;
using EducationUI;
using System;

/// <summary>
/// Phases of one dialogue line, in order. At None, both updates and taps do nothing.
/// </summary>
public enum NPCGuideStepStatus
{
    None = 0,
    ShowInPrepare = 1,
    ShowIn = 2,
    ShowTextPrepare = 3,
    ShowText = 4,
    ShowTextEnd = 5,
    ShowOutPrepare = 6,
    ShowOut = 7,
}

public class NPCGuideStep : GuideStep
{
    /// <summary>
    /// Seconds spent in ShowTextEnd, reset on every status change. Hero text advances once it
    /// reaches _delay, which is set to 2.
    /// </summary>
    protected float _currentDelay;
    protected float _delay;
    protected string _textType;
    protected List<GuideTextConfig> _textList;
    /// <summary>
    /// Index into _textList of the line being shown; it moves up by one per advance.
    /// </summary>
    protected int _playTextIndex;
    private NPCGuideStepStatus _textStatus;
    public NPCGuideStepStatus TextStatus
    {
        get
        {
            return _textStatus;
        }
        // Assigning the current value returns at once, with no delay reset and no entry event.
        // Otherwise the delay restarts; ShowText re-enables touch, ShowTextPrepare starts the
        // speaker animation, and ShowOutPrepare and ShowTextEnd run their hooks.
        set
        {
            if (_textStatus == value) return;
            _textStatus = value;
            _currentDelay = 0;//歸零時間

            if (_textStatus == NPCGuideStepStatus.ShowText)
            {
                Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Normal);
            }
            else if (_textStatus == NPCGuideStepStatus.ShowTextPrepare)
            {
                //播放飄動畫
                ShowTextPrepareEvent();
            }
            else if (_textStatus == NPCGuideStepStatus.ShowOutPrepare)
            {
                ShowOutPrepareEvent();
            }
            else if (_textStatus == NPCGuideStepStatus.ShowTextEnd)
            {
                //到最後動畫結束
                ShowTextEndEvent();
            }
        }
    }
    private TypingEffect _typingEffect;
    protected bool _hadTexts;
    protected GList _mainList;
    public NPCGuideStep()
    {
        // Keyed by this instance. Every tap goes to TouchGuideLayerMaskEvent, which ignores it
        // unless this step is guiding and playing text.
        NotificationCenter.Default.Register("TouchGuideLayerMaskNotification", this, (msg) =>
        {
            TouchGuideLayerMaskEvent();
        });

        _textList = new List<GuideTextConfig>();
        // The field already starts at None, so the setter returns early and fires nothing here.
        TextStatus = NPCGuideStepStatus.None;
    }

    public override void ClearGuideData()
    {
        _mainList = null;
        base.ClearGuideData();
    }

    public virtual void InitTexts()
    {
        // Cleared first so re-preparing does not append the lines twice. A null Config.TextList
        // leaves the list empty and _hadTexts false.
        _textList.Clear();
        var texts = Config.TextList;
        if (texts != null)
        {
            _textList.AddRange(texts);
        }
        _hadTexts = _textList.Count > 0;
        _playTextIndex = 0;

        _textType = Config.TextType;
    }

    public GuideTextConfig GetTextData(int index)
    {
        return _textList.objectValue(index);
    }

    public IPopupWindow GetTopWindow()
    {
        return SingletonData<PopupManager>.Instance.GetTopWindow();
    }

    #region override
    public override void StepPrepare()
    {
        base.StepPrepare();
        InitTexts();
    }

    public override void StepProcess()
    {
        base.StepProcess();

        // With lines, the next update starts ShowInPrepare. Without them, the status stays None
        // and updates and taps are ignored.
        if (_hadTexts)
        {
            TextStatus = NPCGuideStepStatus.ShowInPrepare;
            return;
        }

        TextStatus = NPCGuideStepStatus.None;
    }

    public override void StepEnd()
    {
        // Restores the list's touch effect before leaving. StepComplete does the same, so
        // whichever runs first clears _mainList and the other skips it.
        if (_mainList != null)
        {
            RestListTouchEffect(_mainList);
            _mainList = null;
        }
        TextStatus = NPCGuideStepStatus.None;
        base.StepEnd();
    }

    public override void StepComplete()
    {
        if (_mainList != null)
        {
            RestListTouchEffect(_mainList);
            _mainList = null;
        }
        TextStatus = NPCGuideStepStatus.None;
        base.StepComplete();
    }

    /// <summary>
    /// Called once per update: ShowInPrepare, ShowIn and ShowOut act here, ShowText drives the
    /// typing effect and ShowTextEnd counts time. The prepare phases wait for the setter or an
    /// animation callback.
    /// </summary>
    protected override void ProcessUpdateStatus()
    {
        if (_textStatus == NPCGuideStepStatus.None)
        {
        }
        else if (_textStatus == NPCGuideStepStatus.ShowInPrepare)
        {
            ShowInPrepareEvent();
        }
        else if (_textStatus == NPCGuideStepStatus.ShowIn)
        {
            ShowInEvent();
        }
        else if (_textStatus == NPCGuideStepStatus.ShowTextPrepare)
        {
        }
        else if (_textStatus == NPCGuideStepStatus.ShowText)
        {
            if (_typingEffect != null)
            {
                // Print returning false means typing is done. With no typing effect at all, the
                // line counts as finished at once.
                if (!_typingEffect.Print())
                {
                    NPCTextAnimationFinish();
                }
            }
            else
            {
                NPCTextAnimationFinish();
            }
        }
        else if (_textStatus == NPCGuideStepStatus.ShowTextEnd)
        {
            // Only hero text advances by itself: each update adds Time.deltaTime, and once the 2
            // seconds set on entry are reached it acts as a tap. NPC and float text wait for the
            // player.
            if (_textType == NPCTextType.NPCTextTypeHero)
            {
                _currentDelay += Time.deltaTime;
                if (_currentDelay >= _delay)
                {
                    TouchGuideLayerMaskEvent();
                }
            }
        }
        else if (_textStatus == NPCGuideStepStatus.ShowOutPrepare)
        {
        }
        else if (_textStatus == NPCGuideStepStatus.ShowOut)
        {
            ShowOutEvent();
        }
    }

    private void ReloadNpcMainView()
    {
        //刷新界面
        GuideTextConfig text = GetTextData(_playTextIndex);
        UpdateNpcDialogText(text);

        if (_typingEffect != null)
        {
            _typingEffect = null;
        }
    }


    /// <summary>
    /// NPC lines go to the guide layer only if one exists. Hero and float lines switch their page
    /// to guide and show the localized text.
    /// </summary>
    public virtual void UpdateNpcDialogText(GuideTextConfig textDict)
    {
        if (_textType == NPCTextType.NPCTextTypeNPC)
        {
            if (Global.Instance.HadGuideLayer())
            {
                Global.Instance.GuideLayer.ReloadNPCDialogText(textDict.Text,
                    textDict.Location, textDict.HasInput);

                SetNpcDialogArrowVisible(textDict.HasInput);
            }
        }
        else if (_textType == NPCTextType.NPCTextTypeHero)
        {//英雄上的文本
            EducationNode.Instance.unitMgr.hero.heroNode.page.selectedPage = "guide";
            EducationNode.Instance.unitMgr.hero.heroNode.dialogNode.dialogLabel.text = Common.LocalizedStringForKey(textDict.Text, true);
        }
        else if (_textType == NPCTextType.NPCTextTypeFloat)
        {
            EducationNode.Instance.battleNode.guidePage.selectedPage = "guide";
            EducationNode.Instance.battleNode.dialogLabel.text = Common.LocalizedStringForKey(textDict.Text, true);
        }
    }



    //整条淡入   加载文本
    public virtual void ShowInPrepareEvent()
    {
        // Fills the dialog and resets the NPC animation for the current line, then moves to
        // ShowIn, which the next update turns into ShowTextPrepare.
        ReloadNpcMainView();//重载场景数据
        RestNPCAnimationView();//重置NPC动画

        TextStatus = NPCGuideStepStatus.ShowIn;
    }

    //整条淡入 动画完成
    public virtual void ShowInEvent()
    {
        TextStatus = NPCGuideStepStatus.ShowTextPrepare;
    }

    //播放文字动效
    public virtual void ShowTextPrepareEvent()
    {
        //动画开始  说话的头飘动画  文字边框飘动画
        PlayNPCAnimation();
    }

    //整条淡出  配置下一步
    public virtual void ShowOutEvent()
    {
        // StepComplete already sets None, so this second assignment finds the value unchanged and
        // the setter returns early.
        StepComplete();
        TextStatus = NPCGuideStepStatus.None;
    }

    public virtual void ShowOutPrepareEvent()
    {
    }
    #endregion

    #region 子类调用

    public virtual bool CanTouchEvent()
    {
        return true;
    }
    //文本动画结束
    public virtual void ShowTextEndEvent()
    {
        _delay = 2f;
    }
    public virtual void NPCTextTouchFinish()
    {
        // Only called when the current line is not the last, so index + 1 is in range; with 3
        // lines it runs for indices 0 and 1.
        int index = _playTextIndex + 1;
        string nextLocation = GetTextData(index).Location;
        string location = GetTextData(_playTextIndex).Location;
        if (!nextLocation.Equals(location))
        {//和下一句话的npc不一样  消失当前，播放下一句话
            // Taps are blocked during the show-out; PlayShowOutAnimationEnd sets them back to
            // Normal and advances the index.
            Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
            PlayShowOutAnimation(location, false);//false表示是到下一句
            return;
        }
        // Same location: the dialog stays open, the text is swapped, and the step goes straight to
        // ShowIn, skipping the animation reset in ShowInPrepare.
        _playTextIndex++;
        ReloadNpcMainView();

        //刷新界面  重置动画 显示对话框和文本
        TextStatus = NPCGuideStepStatus.ShowIn;
    }
    //文本动画结束
    public virtual void NPCTextAnimationFinish()
    {
        if (_typingEffect != null)
        {
            _typingEffect = null;
        }
        TextStatus = NPCGuideStepStatus.ShowTextEnd;//进入文本结束播放动效
    }
    //文本结束
    public virtual void NPCTextFinishAndComplete()
    {
        //消失完成，进入下一步
        string location = GetTextData(_playTextIndex).Location;
        PlayShowOutAnimation(location, true);//true表示是到再无对话结束
    }

    //到最后 消失播放完成
    public virtual void NPCTextShowOutAnimationComplete()
    {
        TextStatus = NPCGuideStepStatus.ShowOut;//最后下一步可以进行
    }

    //监听屏幕可点击区域点击事件
    public virtual void TouchGuideLayerMaskEvent()
    {
        if (_textStatus == NPCGuideStepStatus.None) return;
        if (!IsGuidingStep()) return;
        if (_textStatus == NPCGuideStepStatus.ShowText)
        {
            // A tap during typing cancels it and shows the full line at once instead of advancing.
            if (_typingEffect != null)
            {
                _typingEffect.Cancel();
                GuideTextConfig text = GetTextData(_playTextIndex);
                UpdateNpcDialogText(text);
                NPCTextAnimationFinish();
            }
        }
        else if (_textStatus == NPCGuideStepStatus.ShowTextEnd && CanTouchEvent())
        {
            if (_hadTexts)
            {//还有话
                // With 3 lines, index 2 closes the dialogue, while index 0 or 1 moves to the next
                // line.
                if (_playTextIndex >= _textList.Count - 1)
                {//如果是最后一句话
                 //播放对话框  文本等消失动画
                    NPCTextFinishAndComplete();
                }
                else
                {
                    NPCTextTouchFinish();
                }
            }
            else
            {
                StepComplete();
            }

        }
    }

    #endregion

    #region 转码函数  动画播放函数
    //获取需要重置的名称
    public void RestNPCAnimationView()
    {
        if (_textType == NPCTextType.NPCTextTypeNPC)
        {
            string restName = GetTextData(_playTextIndex).Location;
            Global.Instance.GuideLayer.NPCDialogAnimationPrepare(restName);
        }
    }


    public void PlayNPCAnimation()
    {
        if (_textType == NPCTextType.NPCTextTypeNPC)
        {
            // For NPC text, ShowText is entered only when the guide layer's show-in animation
            // calls back. Other types enter it at once.
            Global.Instance.GuideLayer.PlayShowInAnimation(() =>
            {
                TextStatus = NPCGuideStepStatus.ShowText;
            });
        }
        else
        {
            TextStatus = NPCGuideStepStatus.ShowText;
        }
    }

    //播放消失的动画 true表示最后结束 false表示这段话结束
    public void PlayShowOutAnimation(string location, bool end)
    {
        // ShowOutPrepare makes ProcessUpdateStatus idle while the NPC show-out animation plays.
        // Hero and float text have no animation and finish at once.
        TextStatus = NPCGuideStepStatus.ShowOutPrepare;
        if (_textType == NPCTextType.NPCTextTypeNPC)
        {
            Global.Instance.GuideLayer.PlayShowOutAnimation(location,
            () =>
            {
                PlayShowOutAnimationEnd(location, end);
            });
        }
        else if (_textType == NPCTextType.NPCTextTypeHero)
        {
            EducationNode.Instance.unitMgr.hero.heroNode.page.selectedPage = "normal";

            PlayShowOutAnimationEnd(location, end);
        }
        else if (_textType == NPCTextType.NPCTextTypeFloat)
        {
            EducationNode.Instance.battleNode.guidePage.selectedPage = "normal";

            PlayShowOutAnimationEnd(location, end);
        }
    }

    //播放显示隐藏动效结束  进行下一步动画  还是进行下一步睡数据
    public void PlayShowOutAnimationEnd(string location, bool end)
    {
        // end true moves to ShowOut, whose next update completes the step. false advances to the
        // next line and restarts from ShowInPrepare. Touch returns to Normal either way, lifting
        // the block set in NPCTextTouchFinish.
        if (end)
        {//真正的结束
            NPCTextShowOutAnimationComplete();//最后游戏数据下一步可进行
        }
        else
        {//跳到下一句
            _playTextIndex++;
            TextStatus = NPCGuideStepStatus.ShowInPrepare;
        }
        Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Normal);
    }
    #endregion

    #region 通用功能函数
    public void SetGestures(GObject targetObj, GObject areaObj, GObject bgAreaObj, string gesturesTypeString = null)
    {
        // A null type falls back to Config.GesturesTypeString. The gesture, effect and animation
        // flags always come from Config.
        if (gesturesTypeString == null)
        {
            gesturesTypeString = Config.GesturesTypeString;
        }

        bool hadGestures = Config.HadGestures;
        bool hadEffect = Config.HadEffect;
        bool hadAni = Config.HadAni;
        Global.Instance.GuideLayer.PlayGesturesNode(gesturesTypeString, hadGestures, hadEffect);
        Global.Instance.GuideLayer.PointToTarget(targetObj, areaObj, bgAreaObj, hadAni);
    }

    private void SetNpcDialogArrowVisible(bool hideArrow)
    {
    }

    public void SetGesturesMoveAnimation(GObject targetObj)
    {
        Global.Instance.GuideLayer.RunMoveAnimation(targetObj);
    }

    public void PlayGesturesAnimation()
    {
    }
    #endregion
}
