/*
 * Drives an animated hero figure and its speech bubble on a timer. OnUpdate advances two separate
 * state machines each frame. The animation machine alternates between a looping "hold" clip and
 * one of six one-shot "show" clips. The dialogue machine alternates a hidden phase of 5.2 seconds
 * with a shown phase of 3.4 seconds, and picks a new tip text each time it shows. reload must run
 * first, because both setters use the HeroNode and WeaponEquipNode it stores, and weapon tips take
 * priority whenever educationData reports a triggered weapon.
 */
using System.Collections.Generic;
using FairyGUI.Utils;
using FairyGUI;
using UnityEngine;
using EducationUI;

namespace GameEducationUI
{
	/// <summary>
	/// The numeric values of Show1 to Show6 are formatted into the clip names "show1" to "show6",
	/// so they must stay 1 to 6.
	/// </summary>
	public enum HeroEduSaStatus
	{
		None = 0,
		Show1 = 1,
		Show2 = 2,
		Show3 = 3,
		Show4 = 4,
		Show5 = 5,
		Show6 = 6,
		Hold = 7
	}

	/// <summary>
	/// None stops both speech transitions, while Show and Hidden each start their own timed phase.
	/// </summary>
	public enum HeroEduDialogueStatus
	{
		None,
		Show,
		Hidden
	}

	public class HeroSaNode : GComponent
	{
		public GImage bg;
		public const string URL = "ui://8z69s5wtuzdtd97";

		public EducationData educationData { get; private set; }
		private List<string> _commonTipsList = new List<string>();
		private List<string> _weaponTipsList = new List<string>();

		/// <summary>
		/// Counts taps and Hold time-outs; taken modulo _randomCount it steps through
		/// _randomStatusList in order, so the clips play show1 to show6 and then wrap back to
		/// show1.
		/// </summary>
		private int _randomIndex;
		int _randomCount { get { return _randomStatusList.Count; } }

		private List<HeroEduSaStatus> _randomStatusList = new List<HeroEduSaStatus>()
		{
			HeroEduSaStatus.Show1,
			HeroEduSaStatus.Show2,
			HeroEduSaStatus.Show3,
			HeroEduSaStatus.Show4,
			HeroEduSaStatus.Show5,
			HeroEduSaStatus.Show6
		};

		/// <summary>
		/// Length in seconds of the current dialogue phase, compared against _curDelay and reset by
		/// the dialogueStatus setter.
		/// </summary>
		private float _delay = 3;

		WeaponEquipNode equipNode;

		HeroSaNode self
		{ get { return this; } }

		float _curDelay;
		/// <summary>
		/// Seconds to stay in the current animation status before saUpdate acts: 6 for Hold, or the
		/// value setAnimation returned for a show clip.
		/// </summary>
		float _saDelay;
		float _saCurDelay;
		int _commonTipsCount;
		int _weaponTipsCount;
		/// <summary>
		/// Advances once for each weapon tip shown, so successive weapon tips cycle through
		/// _weaponTipsList.
		/// </summary>
		int _weapinTipsIndex;

		private EducationUI.HeroNode _heroNode;

		HeroEduSaStatus _status;

		HeroEduSaStatus status
		{
			get { return _status; }
			set
			{
				// Setting the same status again is ignored, so the wait timer is not restarted and
				// the clip is not replayed.
				if (_status == value)
				{return;}
				_status = value;
				_saCurDelay = 0;
				switch (_status)
				{
					case HeroEduSaStatus.None:
					{}
						break;
					case HeroEduSaStatus.Hold:
					{
						_saDelay = 6;
						_heroNode.sa.setAnimation("hold", true);
					}
						break;
					case HeroEduSaStatus.Show1:
					case HeroEduSaStatus.Show2:
					case HeroEduSaStatus.Show3:
					case HeroEduSaStatus.Show4:
					case HeroEduSaStatus.Show5:
					case HeroEduSaStatus.Show6:
					{
						var aniName = string.Format("show{0}", (int)_status);
						// The value setAnimation returns becomes the wait before saUpdate switches
						// back to Hold.
						_saDelay = _heroNode.sa.setAnimation(aniName, false);
					}
						break;
				}
			}
		}

		HeroEduDialogueStatus _dialogueStatus;

		HeroEduDialogueStatus dialogueStatus
		{
			get { return _dialogueStatus; }
			set
			{
				// This same-value guard is why forceHeroSpeak passes through None before it can
				// replay the show transition.
				if (_dialogueStatus == value)
				{return;}
				_dialogueStatus = value;
				if (_dialogueStatus == HeroEduDialogueStatus.Show)
				{
					// The delay set here is the length of the phase being entered: 3.4 seconds
					// when shown, 5.2 seconds when hidden.
					_delay = 3.4f;
					_curDelay = 0;
					equipNode.showAni.Play();
				}
				else if (_dialogueStatus == HeroEduDialogueStatus.Hidden)
				{
					_delay = 5.2f;
					_curDelay = 0;
					equipNode.hiddenAni.Play();
				}
				else if (_dialogueStatus == HeroEduDialogueStatus.None)
				{
					// None only stops both transitions and leaves _curDelay and _delay as they
					// were.
					equipNode.showAni.Stop();
					equipNode.hiddenAni.Stop();
				}
			}
		}

		public static HeroSaNode CreateInstance()
		{
			return (HeroSaNode)UIPackage.CreateObject("GameEducationUI", "HeroSaNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			bg = (GImage)GetChildAt(0);
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			Awake();
		}

		public override void Dispose()
		{
			OnDestroy();
			base.Dispose();
		}

		void Awake()
		{}

		void OnDestroy()
		{
			equipNode = null;
			educationData = null;
			if (_heroNode != null)
			{_heroNode.changeHoldAnimationEvent -= changeHoldAnimationEvent;}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			float dt = Time.deltaTime;
			dialogueUpdate(dt);
			saUpdate(dt);
		}

		void dialogueUpdate(float dt)
		{
			if (_dialogueStatus == HeroEduDialogueStatus.Hidden)
			{
				_curDelay += dt;
				if (_curDelay >= _delay)
				{
					// 文本
					if (checkForceWeaponTips() == false)
					{
						// A random common tip is used only when no weapon tip was written; the
						// index is drawn from the count cached by reloadWeaponTips.
						var index = IntConvert.toCCRandomIndex(_commonTipsCount);
						self.equipNode.heroSpeakNode.titleLabel.text = Common.LocalizedStringForKey(_commonTipsList[index]);
					}
					// Switching to Show resets _curDelay and sets a 3.4 second phase, after which
					// the branch below returns to Hidden.
					dialogueStatus = HeroEduDialogueStatus.Show;
				}
			}
			else if (_dialogueStatus == HeroEduDialogueStatus.Show)
			{
				_curDelay += dt;
				if (_curDelay >= _delay)
				{dialogueStatus = HeroEduDialogueStatus.Hidden;}
			}
		}

		void saUpdate(float dt)
		{
			_saCurDelay += dt;
			// Nothing happens until the current status has lasted _saDelay seconds.
			if (_saCurDelay < _saDelay)
			{return;}
			switch (_status)
			{
				case HeroEduSaStatus.None:
				{
				}
					break;
				case HeroEduSaStatus.Hold:
				{
					// After Hold has run its 6 seconds, the hero plays the next show clip exactly
					// as if it had been tapped.
					self.heroSaTouchEvent();
				}
					break;
				case HeroEduSaStatus.Show1:
				case HeroEduSaStatus.Show2:
				case HeroEduSaStatus.Show3:
				case HeroEduSaStatus.Show4:
				case HeroEduSaStatus.Show5:
				case HeroEduSaStatus.Show6:
				{
					// When a show clip's time is up, the setter starts the looping hold clip with
					// a 6 second wait.
					status = HeroEduSaStatus.Hold;
				}
					break;
			}
		}

		public void reload(WeaponEquipNode equipNode, EducationData educationData)
		{
			this.equipNode = equipNode;
			this.educationData = educationData;

			_weaponTipsList.Clear();
			_heroNode = EducationUI.HeroNode.CreateInstance();
			self.AddChild(_heroNode);
			// The hero is scaled by 1.7, centred horizontally, and placed at half its own height
			// less 110.
			_heroNode.scale = new Vector2(1.7f, 1.7f);
			_heroNode.xy = new Vector2(self.actualWidth / 2 - _heroNode.actualWidth / 2, _heroNode.actualHeight / 2 - 110);
			_heroNode.reload(this.educationData, this.educationData.heroData);

			// Removing the handler before adding it keeps it registered only once.
			_heroNode.changeHoldAnimationEvent -= changeHoldAnimationEvent;
			_heroNode.changeHoldAnimationEvent += changeHoldAnimationEvent;

			var tipsList = DictionaryConvert.dictionaryValue<string, object>(Global.Instance.loadingTipsDict, "weapon");
			foreach (var obj in DictionaryConvert.listValue<string, object>(tipsList, "advanced"))
			{
				var weaponDict = ObjectConvert.toDictionary(obj);
				_weaponTipsList.Add(DictionaryConvert.stringValue<string, object>(weaponDict, "desc"));
			}
			// The count is cached here and used as the modulus in checkForceWeaponTips.
			this._weaponTipsCount = _weaponTipsList.Count;
			reloadWeaponTips();
			// These two assignments come after _heroNode and equipNode are set, because their
			// setters play the hold clip and the hidden transition on those nodes.
			status = HeroEduSaStatus.Hold;
			dialogueStatus = HeroEduDialogueStatus.Hidden;
			// Tapping the component calls heroSaTouchEvent, which plays the next show clip.
			self.onClick.Add(heroSaTouchEvent);
		}

		/// <summary>
		/// Rebuilds the common tip list from the "weapon" tips entry. It always takes "common",
		/// takes "dashu" only when the "order" system is unlocked, then adds the "weapons" entry
		/// keyed by each selected weapon's configId and the "chapter" entry keyed by the current
		/// chapter. It reads educationData, so it can only run after reload has stored it.
		/// </summary>
		public void reloadWeaponTips()
		{
			_commonTipsList.Clear();
			var tipsList = DictionaryConvert.dictionaryValue<string, object>(Global.Instance.loadingTipsDict, "weapon");
			foreach (var obj in DictionaryConvert.listValue<string, object>(tipsList, "common"))
			{
				var commonDict = ObjectConvert.toDictionary(obj);
				_commonTipsList.Add(DictionaryConvert.stringValue<string, object>(commonDict, "desc"));
			}

			if (DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("order"))
			{
				foreach (var obj in DictionaryConvert.listValue<string, object>(tipsList, "dashu"))
				{
					var commonDict = ObjectConvert.toDictionary(obj);
					_commonTipsList.Add(DictionaryConvert.stringValue<string, object>(commonDict, "desc"));
				}
			}

			foreach (var weaponData in educationData.selectedWeaponDatas)
			{
				var key = weaponData.configId.ToString();
				var weaponsList = DictionaryConvert.listValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(tipsList, "weapons"), key);
				// A weapon with no entry yields null and adds nothing; the chapter lookup below
				// works the same way.
				if (weaponsList != null)
				{
					foreach (var obj in weaponsList)
					{
						var commonDict = ObjectConvert.toDictionary(obj);
						_commonTipsList.Add(DictionaryConvert.stringValue<string, object>(commonDict, "desc"));
					}
				}
			}
			var chapterId = educationData.chapterDataRoot.currentChapter.ToString();

			Debug.Log("提示日志 chapterId " + chapterId);

			var chapterList = DictionaryConvert.listValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(tipsList, "chapter"), chapterId);
			if (chapterList != null)
			{
				Debug.Log("提示日志 chapterId 111  " + chapterId);

				foreach (var obj in chapterList)
				{
					var commonDict = ObjectConvert.toDictionary(obj);
					_commonTipsList.Add(DictionaryConvert.stringValue<string, object>(commonDict, "desc"));
				}
			}

			// dialogueUpdate draws its random index from this cached count, so the count must be
			// refreshed each time the list is rebuilt.
			this._commonTipsCount = _commonTipsList.Count;
		}

		void changeHoldAnimationEvent()
		{
			status = HeroEduSaStatus.Hold;
		}

		/// <summary>
		/// Shows a weapon tip at once when one is triggered. Going through None first lets the Show
		/// setter run even if the bubble is already showing, which restarts its 3.4 second timer
		/// and replays the transition.
		/// </summary>
		public void forceHeroSpeak()
		{
			if (checkForceWeaponTips())
			{
				dialogueStatus = HeroEduDialogueStatus.None;
				dialogueStatus = HeroEduDialogueStatus.Show;
			}
		}

		/// <summary>
		/// When checkGuide13Trigger gives a nonzero weapon id, this writes the bubble text and
		/// returns true; otherwise it leaves the text alone and returns false.
		/// </summary>
		bool checkForceWeaponTips()
		{
			var newWeaponId = educationData.checkGuide13Trigger();
			if (newWeaponId != 0)
			{
				var config = educationData.getWeaponConfig(newWeaponId);
				// weapon 里面有向上递进
				var index = this._weapinTipsIndex % _weaponTipsCount;
				var text = Common.LocalizedStringForKey(_weaponTipsList[index]);
				// The weapon title is cut at its first '(' and the part before it is coloured and
				// substituted into the tip's {0}; a title "Blade(II)" inserts
				// "[color=#FE7B00]Blade[/color]".
				var currentWords = config.objectConfig.Title.Split('(');
				var colorWord = string.Format("[color=#FE7B00]{0}[/color]", currentWords.Length > 0 ? currentWords[0] : config.objectConfig.Title);
				text = string.Format(text, colorWord);
				self.equipNode.heroSpeakNode.titleLabel.text = text;
				this._weapinTipsIndex++;
				return true;
			}
			return false;
		}

		void heroSaTouchEvent()
		{
			// While the bubble is hidden and a weapon tip is pending, a tap adds 3 seconds to the
			// hidden timer so the weapon tip appears sooner.
			if (_dialogueStatus == HeroEduDialogueStatus.Hidden && this.educationData.checkGuide13Trigger() != 0)
			{
				_curDelay += 3f;
			}

			var index = _randomIndex % _randomCount;
			_randomIndex++;
			self.status = _randomStatusList[index];
		}
	}
}
