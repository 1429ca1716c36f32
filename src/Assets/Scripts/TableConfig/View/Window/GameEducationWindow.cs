/*
 * Hosts the main education screen. OnInit fills the main node and subscribes to purchase results.
 * OnShown starts the screen music, posts guide notifications, checks pending purchase transactions
 * and may queue a rating prompt. Pending purchases are checked both on show and on each purchase
 * result, through one method that consumes the IAPTransaction popup option. Dispose stops the
 * music and removes the subscription.
 */
using UnityEngine;
using GameEducationUI;
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using GamePurchasing;
using System.Security;
using System.Collections.Generic;

public class GameEducationWindow : PopupWindow<GameEducationMainNode>
{
	BaseUISource _uiSource;

	public GameEducationWindow()
    {
		this._uiSource = new BaseUISource(true, new string[] { 
            "GameEducationUI"
        });
		AddUISource( this._uiSource );

		this.PackageName = "GameEducationUI";
		this.ResourceName = "GameEducationMainNode";
		this.ProhibitAppQuit = true;
		this.HadPopupAni = false;
	}

	public override void Dispose()
	{
		GameSoundManager.stopMusic();

		this._uiSource.RemovePackage();
		// Pairs with the Register in OnInit, so this window stops receiving purchase results once
		// disposed.
		NotificationCenter.Default.RemoveRegister("BuyProductResult", this);
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();

		this.CanAppQuit = false;
		mainNode.adapterNode.mainNode.Reload(educationNode, educationData, this);

		NotificationCenter.Default.Register("BuyProductResult", this, msg => {
			this.startCheckIAPTransaction();
		});
	}

    protected override void OnShown()
    {
        base.OnShown();

		GameSoundManager.stopMusic();
		GameSoundManager.playMusic(CommonDefine.EducationBGM, 1f, 0f);
		GuideDataHandler.PostNotficationGuide2();
		GuideDataHandler.PostNotficationGuide10();
		GuideDataHandler.PostNotficationGuide11();
		GuideDataHandler.PostNotficationGuide12();

		GuideDataHandler.PostNotficationGuide14();

		//在英雄学院打开时，添加对IAPTransaction的处理逻辑
		this.startCheckIAPTransaction();

		int rateShow = Common.IntegerFromUserDefaults("rateShow");
		int nextRateCount = Common.IntegerFromUserDefaults("NextRateCount");
		//0  弹出  1 失败一次  现在是否需要弹出？ 需要则弹出
		if (this.educationData.chapterDataRoot.chapterId > 1 && SingletonData<SettingManager>.Instance.currentSceneName == "main" && DataHandler<GuideDataHandler>.Instance.IsGuiding == false) {
			bool isPopup = false;
			// Trace: the first qualifying show at chapter 2 queues the prompt and stores rateShow
			// 1, and later shows at chapters 2 and 3 queue nothing. The first show at chapter 4 or
			// later queues it again and stores NextRateCount 1, after which no further prompts are
			// queued.
			if (rateShow == 1) {
				if (nextRateCount == 1) {
					isPopup = false;
				}
				else if (nextRateCount == 0 && this.educationData.chapterDataRoot.chapterId > 3) {
					isPopup = true;
					Common.SetIntegerToUserDefaults(1, "NextRateCount");
				}
			}
			else {
				isPopup = true;
				Common.SetIntegerToUserDefaults(1, "rateShow");
			}
			if (isPopup) {
				SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.RateShow);
			}
		}
    }

	void startCheckIAPTransaction() {
		//在英雄学院打开时，添加对IAPTransaction的处理逻辑
		if (SingletonData<PopupManager>.Instance.HadPopupOption (PopupNodeOption.IAPTransaction)) {
			SingletonData<PopupManager>.Instance.RemovePopupOption (PopupNodeOption.IAPTransaction);
			List<IAPData> iapEffectList = SingletonData<IAPManager>.Instance.GetVerifiedIAPData ();
			if (iapEffectList != null && iapEffectList.Count > 0) {
				IAPTransactionWindow w = new IAPTransactionWindow ();
				SingletonData<PopupManager>.Instance.ShowWindow (w);
			}
		}
	}






	//获取tabBtn
	public EduTabButton GetEduTabButtonByTravel()
	{
		return this.mainNode.adapterNode.mainNode.tabBtn1;
	}
	public EduTabButton GetEduTabButtonByTalent()
	{
		return this.mainNode.adapterNode.mainNode.tabBtn2;
	}
	public EduTabButton GetEduTabButtonByChapter()
	{
		return this.mainNode.adapterNode.mainNode.tabBtn3;
	}
	public EduTabButton GetEduTabButtonByWeapon()
	{
		return this.mainNode.adapterNode.mainNode.tabBtn4;
	}
	public EduTabButton GetEduTabButtonBySoon()
	{
		return this.mainNode.adapterNode.mainNode.tabBtn5;
	}

	//获取下面4个panel
	public TravelNode GetTravelNode()
	{
		// The page index constants on GameEducationNode pick each panel; a child of another type
		// yields null from the as cast.
		return this.mainNode.adapterNode.mainNode.pageList.GetChildren()[GameEducationNode.TravelTabIndex] as TravelNode;
	}
	public TalentNode GetTalentNode()
	{
		return this.mainNode.adapterNode.mainNode.pageList.GetChildren()[GameEducationNode.TalentTabIndex] as TalentNode;
	}
	public ChapterNode GetChapterNode()
	{
		return this.mainNode.adapterNode.mainNode.pageList.GetChildren()[GameEducationNode.ChapterTabIndex] as ChapterNode;
	}
	public WeaponEquipNode GetWeaponEquipNode()
	{
		return this.mainNode.adapterNode.mainNode.pageList.GetChildren()[GameEducationNode.WeaponTabIndex] as WeaponEquipNode;
	}
}
