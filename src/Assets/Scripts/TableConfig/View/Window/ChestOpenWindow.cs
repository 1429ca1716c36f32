/*
 * Plays a chest-opening animation, then switches to the reward window. OnShown starts the
 * animation and arms a per-frame timer. After 0.5 seconds the open button becomes tappable, and
 * once the animation's length has passed the window opens itself. A tap or the timer, whichever
 * comes first, runs openView once.
 */
using UnityEngine;
using FairyGUI;

public class ChestOpenWindow : PopupWindow<ChestUI.ChestOpenMainNode>
{
	BaseUISource _uiSource;

	ChestData _chestData;

	/// <summary>
	/// Set in OnShown and cleared in openView. It gates both the timer and openView, so the reward
	/// window is opened only once and nothing happens before the window is shown.
	/// </summary>
	bool _close;
	float _time;
	float _curTime;

	public ChestOpenWindow( ChestData chestData )
	{
		this._uiSource = new BaseUISource( true, new string[]
		{
			"ChestUI"
		});
		AddUISource( this._uiSource );

		this.PackageName = "ChestUI";
		this.ResourceName = "ChestOpenMainNode";
		this._chestData = chestData;
	}

	public override void Dispose()
	{
		this._uiSource.RemovePackage();
		Timers.inst.Remove( update );
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
		this.mainNode.adapterNode.mainNode.openBtn.onClick.Add( this.openView );
		this.mainNode.adapterNode.mainNode.openBtn.touchable = false;
		Timers.inst.AddUpdate( this.update );
	}

	protected override void OnShown()
	{
		base.OnShown();

		string openSourceName = "gold_open";
		// Chest id 1 plays the silver animation; every other id plays the gold one.
		if (this._chestData.id == 1) {
			openSourceName = "silver_open";
		}

		Spine.Unity.SkeletonAnimation saGraph = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_761", 1.0f, this.mainNode.adapterNode.mainNode.saNode);
		// _time holds the value setAnimation returns and serves as the auto-open deadline in
		// update.
		this._time = saGraph.setAnimation(openSourceName, false, 0 );
		this._curTime = 0f;

		this._close = true;
	}

	void update(object param = null) {
		if (this._close) {
			this._curTime += UnityEngine.Time.deltaTime;
			if (this._curTime >= 0.5f) {
				this.mainNode.adapterNode.mainNode.openBtn.touchable = true;
			}
			if (this._curTime >= this._time) {
				this.openView();
			}
		}
	}

	void openView() {
		if (!this._close)
			return;

		// The timer is removed before closing so update cannot call openView again.
		Timers.inst.Remove( update );
		this._close = false;
		this.CloseBtnEvent();
		ChestOpenRewardWindow win = new ChestOpenRewardWindow(this.educationData.dropRewards, this.educationData.dropAccData);
		SingletonData<PopupManager>.Instance.ShowWindow (win);
	}
}
