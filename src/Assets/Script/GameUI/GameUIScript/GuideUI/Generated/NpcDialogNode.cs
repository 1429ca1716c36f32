/*
 * An NPC dialog panel with show-in and show-out transitions, guarded by the _isShowIn flag. A show
 * request while already shown, or a hide request while already hidden, runs the callback
 * immediately without playing anything. The flag flips before the transition starts, so a repeated
 * call during playback also returns at once.
 */
namespace GuideUI
{
	using FairyGUI;

	public class NpcDialogNode : GComponent
	{
		/// <summary>
		/// Tracks which transition was last started, not whether it finished.
		/// </summary>
		bool _isShowIn = false;
		public Controller aniStatus;
		public NPCTextNode npcTextNode;
		public GGraph npcSaNode;
		public Transition showInAni;
		public Transition showOutAni;

		public const string URL = "ui://8zd6mgzzjzdjw";

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.Awake();
		}

		public override void Dispose()
		{
			this.OnDestroy();
			base.Dispose();
		}

		private void Awake()
		{
			// Controller index 1 is the starting state, and ResetView returns to it too.
			aniStatus.selectedIndex = 1;
			showInAni.invalidateBatchingEveryFrame = true;
			showOutAni.invalidateBatchingEveryFrame = true;
		}

		public void ResetView()
		{
			// ResetView stops both transitions but leaves _isShowIn as it was, so the next show
			// call still follows the earlier state.
			this.showInAni.Stop();
			this.showOutAni.Stop();
			this.aniStatus.selectedIndex = 1;
		}

		public void PlayShowInAni(PlayCompleteCallback onComplete)
		{
			if (_isShowIn)
			{
				// Runs the callback synchronously and returns, so callers always get a completion.
				onComplete();
				return;
			}
			this._isShowIn = true;
			this.showInAni.Play(onComplete);
		}

		public void PlayShowOutAni(PlayCompleteCallback onComplete)
		{
			if (!_isShowIn)
			{
				onComplete();
				return;
			}
			this._isShowIn = false;
			this.showOutAni.Play(onComplete);
		}

		private void OnDestroy()
		{
		}

		public static NpcDialogNode CreateInstance()
		{
			return (NpcDialogNode)UIPackage.CreateObject("GuideUI", "NpcDialogNode");
		}

		public NpcDialogNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Transition 0 is show-in and transition 1 is show-out. Swapping them in the layout
			// swaps the behaviour.
			this.aniStatus = this.GetControllerAt(0);
			this.npcTextNode = (NPCTextNode)this.GetChildAt(0);
			this.npcSaNode = (FairyGUI.GGraph)this.GetChildAt(1);
			this.showInAni = this.GetTransitionAt(0);
			this.showOutAni = this.GetTransitionAt(1);
		}
	}
}
