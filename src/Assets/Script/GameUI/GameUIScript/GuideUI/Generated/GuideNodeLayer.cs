/// <summary>
/// The guide overlay layer. ConstructFromXML binds five children: background mask, touch mask,
/// gesture node, gesture effect node and NPC dialog. Awake sets touch status to Block and attaches
/// click and capture-phase touch handlers to the touch mask, and both post notifications. A guide
/// step typically calls SetBackgroundVisible to reset, PointToTarget to cut the mask windows around
/// a target and place the gesture, then PlayGesturesNode or RunMoveAnimation to animate the hand,
/// and ReloadNPCDialogText with PlayShowInAnimation for dialog. The enum decides whether touches on
/// the mask are swallowed.
/// </summary>
public enum GuideNodeLayerTouchStatus
{
	Normal = 0,
	/// <summary>
	/// Block makes TouchMaskEventCapture stop the touch and post a notification. Normal lets it
	/// continue.
	/// </summary>
	Block = 1,
}

namespace GuideUI
{
	using System.Collections.Generic;
	using GameLib.NotificationCenter;
	using UnityEngine;
	using FairyGUI;
	using DG.Tweening;

	public class GuideNodeLayer : GComponent
	{
		public string PackageName;
		public string ResourceName;
		/// <summary>
		/// Set to Block in Awake, so touches on the mask are swallowed until a caller switches to
		/// Normal.
		/// </summary>
		public GuideNodeLayerTouchStatus TouchStatus;
		public GuideBgMaskNode bgGuideNode;
		public GuideMaskNode touchGuideNode;
		public GuideGesturesNode guideGesture;
		public GesturesEffectNode gestureEffectNode;
		public NpcDialogNode npcDialogNode;

		public const string URL = "ui://8zd6mgzzqu4x5";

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
			TouchStatus = GuideNodeLayerTouchStatus.Block;
			// Awake runs after base ConstructFromResource has bound the children, so guideGesture
			// is non-null here and gets a back reference to this layer.
			guideGesture.layerNode = this;
			this.touchGuideNode.onClick.Add(this.TouchMaskEvent);
			// Capture phase lets this handler see touch-begin before handlers on the mask's
			// children and stop the event there.
			this.touchGuideNode.onTouchBegin.AddCapture(this.TouchMaskEventCapture);
		}

		private void OnDestroy()
		{
		}

		private void TouchMaskEvent()
		{
			Common.Log("TouchMaskEvent");
			NotificationCenter.Default.Post("TouchGuideLayerMaskNotification", null, this, false);
		}

		private void TouchMaskEventCapture(EventContext context)
		{
			Common.Log("TouchMaskEventCapture");
			if (TouchStatus == GuideNodeLayerTouchStatus.Block)
			{
				Common.Log("TouchMaskEventCapture Block");
				// The touch is stopped before the notification is posted, so listeners react to a
				// touch that went no further.
				context.StopPropagation();
				NotificationCenter.Default.Post("GuideStepInTouchBlockButtonNotification", null, this, false);
			}
		}

		public NpcDialogNode GetNpcDialogNode()
		{
			return npcDialogNode;
		}

		public void ReloadNPCDialogText(string text, string location, bool hasInput = false)
		{
			this.npcDialogNode.visible = true;
			// The label is hidden when the caller expects input.
			this.npcDialogNode.npcTextNode.npcLabel.visible = !hasInput;
			string content = Common.LocalizedStringForKey(text, true);
			// Every IconDictionary key found in the text is replaced at all occurrences.
			// "<USERNAME>" gets the user's show name, and any other key gets its value as a
			// string. For example, "Hi <USERNAME>" with show name "Ann" becomes "Hi Ann". Keys are
			// handled in dictionary order, so a later key is also replaced inside values already
			// inserted.
			foreach (KeyValuePair<string, object> iconInfo in DataHandler<GuideDataHandler>.Instance.IconDictionary)
			{
				if (content.IndexOf(iconInfo.Key) > -1){
					if(iconInfo.Key == "<USERNAME>")
					{
						content = content.Replace(iconInfo.Key, DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.showName);
					}
					else{
						content = content.Replace(iconInfo.Key, ObjectConvert.toString(iconInfo.Value, null));
					}
				}
			}
			this.npcDialogNode.npcTextNode.npcLabel.text = content;
		}

		public void NPCDialogAnimationPrepare(string location)
		{
			
		}

		public void PlayGesturesNode(string type = "left", bool hadGestures = true, bool hadEffect = false)
		{
			// An unrecognised type plays no direction animation, but the flags below are still set
			// and the gesture animation still runs.
			if (type == "left")
			{
				this.guideGesture.PlayLeftAnimation();
			}
			else if (type == "right")
			{
				this.guideGesture.PlayRightAnimation();
			}
			else if (type == "top")
			{
				this.guideGesture.PlayTopAnimation();
			}
			else if (type == "down")
			{
				this.guideGesture.PlayDownAnimation();
			}
			else if (type == "leftOblique")
			{
				this.guideGesture.PlayLeftObliqueAnimation();
			}
			this.guideGesture.HadGestures = hadGestures;
			this.guideGesture.HadEffect = hadEffect;
			this.gestureEffectNode.visible = false;
			this.RunGuideGestureAnimation();
		}

		public void PointToTarget(GObject targetObj, GObject areaObj, GObject bgAreaObj, bool hadAni)
		{
			// A null target returns before anything moves. areaObj and bgAreaObj are used
			// unchecked, and bgAreaObj needs a parent.
			if (targetObj == null)
			{
				return;
			}
			this.guideGesture.xy = this.GetTargetXY(targetObj);
			// The effect node is placed half the gesture's size up and left of the gesture
			// position.
			this.gestureEffectNode.xy = this.guideGesture.xy - this.guideGesture.size * 0.5f;
			
			float offsetX = 0f;
			float offsetY = 0f;

			// With pivot-as-anchor, the window is shifted back by pivot times size. For example,
			// width 100 with pivotX 0.5 gives offsetX -50.
			if (areaObj.pivotAsAnchor)
			{
				offsetX = -areaObj.width * areaObj.pivotX;
				offsetY = -areaObj.height * areaObj.pivotY;
			}
			Rect targetRect;
			if (areaObj.parent == null)
			{
				// The area rect is taken from the parent's space to GRoot, then into touch mask
				// space, so the window lines up whatever the nesting.
				targetRect = areaObj.TransformRect(new Rect(areaObj.x, areaObj.y, areaObj.actualWidth, areaObj.actualHeight), GRoot.inst);
			}
			else
			{
				targetRect = areaObj.parent.TransformRect(new Rect(areaObj.x, areaObj.y, areaObj.actualWidth, areaObj.actualHeight), GRoot.inst);
			}
			targetRect = GRoot.inst.TransformRect(targetRect, this.touchGuideNode);
			GObject temp;
			temp = this.touchGuideNode.window;
			temp.size = targetRect.size;
			temp.xy = new Vector2(targetRect.position.x + offsetX, targetRect.position.y + offsetY);

			Vector2 bgAreaTempVec = bgAreaObj.parent.TransformPoint(bgAreaObj.xy, this.bgGuideNode);
			// Without pivot-as-anchor, half the size is added. For example, xy (100,200) with size
			// (80,40) becomes (140,220).
			if(!bgAreaObj.pivotAsAnchor)
			{
				bgAreaTempVec += bgAreaObj.size * 0.5f;
			}
			if (!hadAni)
			{
				// With no animation, the background window snaps into place and the touch mask's
				// touchability is left unchanged.
				GObject bgWindow = this.bgGuideNode.window;
				bgWindow.size = bgAreaObj.size;
				bgWindow.xy = bgAreaTempVec;
				return;
			}
			GObject temp2;
			temp2 = this.bgGuideNode.window;
			// The touch window accepts touches while the tween runs. The completion callback below
			// turns this off and shows the touch mask.
			this.touchGuideNode.window.touchable = true;
			// The animated window starts as a square whose side is the background node's height,
			// centred on that node. It then moves and resizes to the area over the same 1 second.
			temp2.size = new Vector2(this.bgGuideNode.size.y, this.bgGuideNode.size.y);
			temp2.xy = new Vector2(this.bgGuideNode.size.x/2, this.bgGuideNode.size.y/2);
			temp2.TweenMove(bgAreaTempVec, 1f);
			temp2.TweenResize(bgAreaObj.size, 1f).OnComplete(delegate(GTweener tweener)
			{
				this.touchGuideNode.visible = true;
				this.touchGuideNode.window.touchable = false;
			});
		}

		public void SetBackgroundVisible()
		{
			// Resets the layer for a new step. The touch mask stays visible and touchable at alpha
			// 0, so it catches touches unseen. Both cutout windows are set to zero size, and
			// running gesture and window animations are stopped.
			this.visible = true;
			this.touchable = true;
			this.npcDialogNode.ResetView();
			this.touchGuideNode.alpha = 0f;
			this.touchGuideNode.visible = true;
			this.touchGuideNode.touchable = true;
			this.npcDialogNode.visible = false;
			this.touchGuideNode.window.size = Vector2.zero;
			this.touchGuideNode.window.xy = Vector2.zero;
			this.bgGuideNode.window.size = Vector2.zero;
			this.guideGesture.gesturesNode.rotation = 0f;
			this.guideGesture.HadEffect = false;
			this.guideGesture.HadGestures = false;
			this.gestureEffectNode.visible = false;
			this.guideGesture.PlayStopAni();
			FairyGUIAction.stopAllActions(this.guideGesture, false);
			FairyGUIAction.stopAllActions(this.bgGuideNode.window, false);
		}

		public void PlayShowInAnimation(PlayCompleteCallback onComplete)
		{
			// The dialog node runs the callback at once if it is already shown.
			this.npcDialogNode.PlayShowInAni(onComplete);
		}

		public void PlayShowOutAnimation(string location, PlayCompleteCallback onComplete)
		{
			this.npcDialogNode.PlayShowOutAni(onComplete);
		}



		public Vector2 GetTargetXY(GObject targetObj)
		{
			Vector2 forewordXY = Vector2.zero;
			if (this.guideGesture.gesturesType == GesturesType.Top)
			{
				// Top points at the target's centre. For example, with width 200 and height 100
				// the offset is (100,50), or (0,0) with pivot-as-anchor at pivot (0.5,0.5).
				float offsetX = targetObj.width * 0.5f;
				float offsetY = targetObj.height * 0.5f;
				if (targetObj.pivotAsAnchor)
				{
					offsetX -= targetObj.pivotX * targetObj.width;
					offsetY -= targetObj.pivotY * targetObj.height;
				}
				forewordXY = new Vector2(offsetX, offsetY);
				forewordXY = targetObj.TransformPoint(forewordXY, GRoot.inst);
				forewordXY = GRoot.inst.TransformPoint(forewordXY, this);
			}
			else if (this.guideGesture.gesturesType == GesturesType.Down)
			{
				// Down uses (-0.5w, -h), which is above and left of the origin.
				float offsetX = targetObj.width * -0.5f;
				float offsetY = targetObj.height * -1f;
				if (targetObj.pivotAsAnchor)
				{
					offsetX -= targetObj.pivotX * targetObj.width;
					offsetY -= targetObj.pivotY * targetObj.height;
				}
				forewordXY = new Vector2(offsetX, offsetY);
				forewordXY = targetObj.TransformPoint(forewordXY, GRoot.inst);
				forewordXY = GRoot.inst.TransformPoint(forewordXY, this);
			}
			else if (this.guideGesture.gesturesType == GesturesType.Right)
			{
				// Right sits 1.2 widths left of the target's top edge. For example, width 200
				// gives offsetX -240.
				float offsetX = targetObj.width * -1.2f;
				float offsetY = targetObj.height * 0f;
				if (targetObj.pivotAsAnchor)
				{
					offsetX -= targetObj.pivotX * targetObj.width;
					offsetY -= targetObj.pivotY * targetObj.height;
				}
				forewordXY = new Vector2(offsetX, offsetY);
				forewordXY = targetObj.TransformPoint(forewordXY, GRoot.inst);
				forewordXY = GRoot.inst.TransformPoint(forewordXY, this);
			}
			else if (this.guideGesture.gesturesType == GesturesType.Left)
			{
				// Left sits 1.2 widths to the right at mid height. For example, 200 by 100 gives
				// (240,50).
				float offsetX = targetObj.width * 1.2f;
				float offsetY = targetObj.height * 0.5f;
				if (targetObj.pivotAsAnchor)
				{
					offsetX -= targetObj.pivotX * targetObj.width;
					offsetY -= targetObj.pivotY * targetObj.height;
				}
				forewordXY = new Vector2(offsetX, offsetY);
				forewordXY = targetObj.TransformPoint(forewordXY, GRoot.inst);
				forewordXY = GRoot.inst.TransformPoint(forewordXY, this);
			}
			// Any other gesture type returns Vector2.zero, the layer's origin. Each branch maps
			// the target-local offset to GRoot and then to this layer.
			return forewordXY;
		}

		public void RunMoveAnimation(GObject targetObj)
		{
			Vector2 toXY = this.GetTargetXY(targetObj);
			// The start point is kept so every loop can jump back to it.
			Vector2 originXY = this.guideGesture.xy;
			this.gestureEffectNode.visible = true;
			this.guideGesture.HadEffect = false;
			// The main gesture's own animation is stopped and its state reset, so it does not
			// fight the move tween.
			this.guideGesture.gesturesNode.ani.Stop();
			this.guideGesture.gesturesNode.aniStatus.selectedIndex = 0;
			this.guideGesture.MoveEffectEvent();
			Sequence forewordAni = FairyGUIAction.CreateSequence(this.guideGesture, false);
			forewordAni.Append(guideGesture.DoTweenMove(toXY, 1.5f, true));
			forewordAni.AppendCallback(() =>
			{
				this.guideGesture.xy = originXY;
				this.guideGesture.MoveEffectEvent();
			});
			// -1 loops the sequence forever: a 1.5 s move to the target, then a jump back to the
			// start with the effect retriggered. It runs until stopped from outside.
			forewordAni.SetLoops(-1);
		}

		public void RunGuideGestureAnimation()
		{
			this.guideGesture.PlayAnimation();
		}

		public static GuideNodeLayer CreateInstance()
		{
			return (GuideNodeLayer)UIPackage.CreateObject("GuideUI", "GuideNodeLayer");
		}

		public GuideNodeLayer()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The child order of the package layout fixes these indices. Casts to custom types
			// need GuideUIBinder.BindAll to have run first.
			this.bgGuideNode = (GuideBgMaskNode)this.GetChildAt(0);
			this.touchGuideNode = (GuideMaskNode)this.GetChildAt(1);
			this.guideGesture = (GuideGesturesNode)this.GetChildAt(2);
			this.gestureEffectNode = (GesturesEffectNode)this.GetChildAt(3);
			this.npcDialogNode = (NpcDialogNode)this.GetChildAt(4);
		}
	}
}
