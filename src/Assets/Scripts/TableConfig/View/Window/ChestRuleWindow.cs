/*
 * Opens the chest rules popup from the ChestUI package; the only content set in code is its
 * localized title.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using EducationUI;


public class ChestRuleWindow : PopupWindow<ChestUI.ChestRuleMainNode> {
	BaseUISource _uiSource;

	public ChestRuleWindow()
	{
		_uiSource = new BaseUISource(true, new string[] { 
			"ChestUI"
		});
		AddUISource( _uiSource );

		PackageName = "ChestUI";
		ResourceName = "ChestRuleMainNode";
	}

	public override void Dispose()
	{
		_uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
		this.mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("宝箱掉落一栏");
	}
}
