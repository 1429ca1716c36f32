// Stand-in for FairyGUI's display layer. Nothing is drawn: a DisplayObject is the native side of a GObject
// (disposed with it), with a Unity GameObject made only when asked for (cachedTransform, graphics), kept
// across scene loads like the UI itself. Container lists its GComponent's children's display objects.
// GoWrapper holds a GameObject shown inside the UI (destroyed with the wrapper); SaWrapper is the game's
// wrapper for a Spine SkeletonAnimation. NGraphics carries the mesh renderer whose sorting layer the game sets.
using UnityEngine;

namespace FairyGUI
{
    public class DisplayObject : EventDispatcher
    {
        GameObject _gameObject;
        NGraphics _graphics;

        /// <summary>The GObject this is the native side of.</summary>
        public GObject gOwner { get; internal set; }
        public string name { get; set; }
        public bool isDisposed { get; private set; }

        /// <summary>Whether this kind of object draws with a mesh (images, shapes, text); containers don't.</summary>
        protected virtual bool hasGraphics => true;

        public GameObject gameObject
        {
            get
            {
                if (_gameObject == null && !isDisposed)
                {
                    _gameObject = new GameObject(name ?? GetType().Name);
                    Object.DontDestroyOnLoad(_gameObject);
                }
                return _gameObject;
            }
        }

        public Transform cachedTransform => gameObject?.transform;

        public NGraphics graphics
        {
            get
            {
                if (_graphics == null && hasGraphics && !isDisposed) _graphics = new NGraphics(gameObject);
                return _graphics;
            }
        }

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            RemoveEventListeners();
            if (_gameObject != null) Object.Destroy(_gameObject);
            _gameObject = null;
        }
    }

    public class Container : DisplayObject
    {
        protected override bool hasGraphics => false;

        GComponent owner => gOwner as GComponent;

        public int numChildren => owner?.numChildren ?? 0;

        public DisplayObject GetChildAt(int index) => owner.GetChildAt(index).displayObject;
    }

    public class NGraphics
    {
        /// <summary>The sorting layer FairyGUI's meshes render in.</summary>
        public static string sortingLayer = "Default";

        public NGraphics(GameObject gameObject)
        {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
            meshRenderer.sortingLayerName = sortingLayer;
        }

        public MeshRenderer meshRenderer { get; }
    }

    /// <summary>Holds a Unity GameObject shown inside the UI; the object is destroyed with the wrapper.</summary>
    public class GoWrapper : DisplayObject
    {
        protected GameObject _wrapTarget;

        public GoWrapper(GameObject go) { SetWrapTarget(go, false); }

        protected override bool hasGraphics => false;

        public void SetWrapTarget(GameObject target, bool cloneMaterial)
        {
            _wrapTarget = target;
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            if (_wrapTarget != null) Object.Destroy(_wrapTarget);
            _wrapTarget = null;
            base.Dispose();
        }
    }

    /// <summary>The game's wrapper for a Spine SkeletonAnimation put into a GGraph.</summary>
    public class SaWrapper : GoWrapper
    {
        /// <summary>The skeleton animation shown.</summary>
        public Spine.Unity.SkeletonAnimation sa;

        public SaWrapper(GameObject go) : base(go) { }

        /// <summary>Shows another skeleton's GameObject in place of the current one (which is let go, not destroyed).</summary>
        public void updateWrapTarget(GameObject target)
        {
            SetWrapTarget(target, false);
        }
    }

    /// <summary>The editing side of a GTextInput.</summary>
    public class InputTextField : DisplayObject
    {
        public EventListener onSubmit => GetListener("onSubmit");
        public EventListener onChanged => GetListener("onChanged");
    }

    public class TextFormat
    {
        public int size = 12;
        public Color color = Color.black;

        public void CopyFrom(TextFormat source)
        {
            size = source.size;
            color = source.color;
        }
    }
}
