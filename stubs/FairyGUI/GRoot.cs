// Stand-in for FairyGUI's GRoot (the stage root) and Window. GRoot is sized as the UnityEngine Screen
// stand-in in design units: the content scale factor makes it 750 wide (portrait: 1080x1920 -> 750x1334).
// Windows are GRoot children; the modal layer (a GGraph) is kept just under the topmost modal window.
// A Window loads its UI sources (IUISource.Load) the first time it is shown, then calls OnInit, then
// DoShowAnimation (whose default calls OnShown); Hide runs DoHideAnimation (default: HideImmediately);
// removal from GRoot calls OnHide.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void UILoadCallback();

    public interface IUISource
    {
        bool loaded { get; }
        void Load(UILoadCallback callback);
    }

    /// <summary>The design resolution's scale: stage pixels per GRoot unit.</summary>
    public static class UIContentScaler
    {
        public const int designResolutionX = 750;

        public static float scaleFactor => (float)Screen.width / designResolutionX;
    }

    public class GRoot : GComponent
    {
        static GRoot _inst;
        GGraph _modalLayer;

        public static GRoot inst
        {
            get
            {
                if (_inst == null) _inst = new GRoot();
                return _inst;
            }
        }

        GRoot()
        {
            name = "GRoot";
            Stage.inst.EnsureEngine();
            SetSize(Mathf.CeilToInt(Screen.width / UIContentScaler.scaleFactor), Mathf.CeilToInt(Screen.height / UIContentScaler.scaleFactor));
            SetOnStage(true);
        }

        /// <summary>The layer shown under the topmost modal window.</summary>
        public GGraph modalLayer
        {
            get
            {
                if (_modalLayer == null)
                {
                    _modalLayer = new GGraph();
                    _modalLayer.name = "ModalLayer";
                    _modalLayer.DrawRect(width, height, 0, Color.white, UIConfig.modalLayerColor);
                }
                return _modalLayer;
            }
        }

        public void ShowWindow(Window win)
        {
            AddChild(win);
            AdjustModalLayer();
        }

        public void HideWindowImmediately(Window win) { HideWindowImmediately(win, false); }

        public void HideWindowImmediately(Window win, bool dispose)
        {
            if (win.parent == this) RemoveChild(win, dispose);
            else if (dispose) win.Dispose();
            AdjustModalLayer();
        }

        /// <summary>The topmost window, or null.</summary>
        public Window GetTopWindow()
        {
            for (int i = numChildren - 1; i >= 0; i--)
                if (GetChildAt(i) is Window w) return w;
            return null;
        }

        /// <summary>Puts the modal layer just under the topmost modal window, or takes it away when there is none.</summary>
        public void AdjustModalLayer()
        {
            GGraph layer = modalLayer;
            for (int i = numChildren - 1; i >= 0; i--)
            {
                if (GetChildAt(i) is Window w && w.modal)
                {
                    if (layer.parent == null) AddChildAt(layer, i);
                    else SetChildIndex(layer, GetChildIndex(layer) < i ? i - 1 : i);
                    return;
                }
            }
            if (layer.parent != null) RemoveChild(layer);
        }

        public void EnableSound() { Stage.inst.soundEnabled = true; }
        public void DisableSound() { Stage.inst.soundEnabled = false; }
    }

    public class Window : GComponent
    {
        readonly List<IUISource> _uiSources = new List<IUISource>();
        GComponent _contentPane;
        bool _inited;
        bool _loading;
        bool _modal;

        public Window()
        {
            onAddedToStage.Add(OnAddedToStageHandler);
            onRemovedFromStage.Add(OnRemovedFromStageHandler);
        }

        public void AddUISource(IUISource source) { _uiSources.Add(source); }

        /// <summary>The window's content; the window takes its size.</summary>
        public GComponent contentPane
        {
            get => _contentPane;
            set
            {
                if (_contentPane == value) return;
                if (_contentPane != null) RemoveChild(_contentPane);
                _contentPane = value;
                if (_contentPane != null)
                {
                    AddChild(_contentPane);
                    SetSize(_contentPane.width, _contentPane.height);
                }
            }
        }

        /// <summary>A modal window has the modal layer under it.</summary>
        public bool modal
        {
            get => _modal;
            set
            {
                _modal = value;
                if (parent is GRoot r) r.AdjustModalLayer();
            }
        }

        public bool isShowing => parent != null;

        public void Show() { GRoot.inst.ShowWindow(this); }

        public void Hide()
        {
            if (isShowing) DoHideAnimation();
        }

        public virtual void HideImmediately() { root.HideWindowImmediately(this); }

        /// <summary>Loads the UI sources not yet loaded, then initialises (OnInit) once they all are.</summary>
        public void Init()
        {
            if (_inited || _loading) return;
            foreach (IUISource source in _uiSources.ToArray())
            {
                if (source.loaded) continue;
                _loading = true;
                source.Load(UILoadComplete);
                if (!_loading) return;
            }
            if (!AllSourcesLoaded()) return;
            _loading = false;
            InitNow();
        }

        bool AllSourcesLoaded()
        {
            foreach (IUISource source in _uiSources)
                if (!source.loaded) return false;
            return true;
        }

        void UILoadComplete()
        {
            if (!_loading || !AllSourcesLoaded()) return;
            _loading = false;
            InitNow();
        }

        void InitNow()
        {
            _inited = true;
            OnInit();
            if (isShowing) DoShowAnimation();
        }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }

        protected virtual void DoShowAnimation() { OnShown(); }

        protected virtual void DoHideAnimation() { HideImmediately(); }

        void OnAddedToStageHandler()
        {
            if (!_inited) Init();
            else DoShowAnimation();
        }

        void OnRemovedFromStageHandler() { OnHide(); }

        public override void Dispose()
        {
            if (isDisposed) return;
            if (parent != null) HideImmediately();
            base.Dispose();
        }
    }
}
