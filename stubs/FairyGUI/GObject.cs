// Stand-in for FairyGUI's GObject: the base of the UI object tree. Position, size, scale, pivot, rotation,
// alpha, visibility, touchability are plain values (nothing is drawn); onPositionChanged / onSizeChanged fire
// when they change, onAddedToStage / onRemovedFromStage when the object joins or leaves GRoot's tree.
// TransformPoint / TransformRect map between objects' coordinate spaces (offsets, pivot, scale, rotation,
// scrolling); "global" space is the stage's pixels (GRoot's space times the content scale factor).
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GObject : EventDispatcher
    {
        float _x, _y, _width, _height;
        float _scaleX = 1f, _scaleY = 1f;
        float _pivotX, _pivotY;
        bool _pivotAsAnchor;
        float _rotation;
        float _alpha = 1f;
        bool _visible = true;
        bool _touchable = true;
        bool _grayed;
        int _sortingOrder;
        bool _disposed;

        public string name = string.Empty;
        /// <summary>Free slot for the game's own data.</summary>
        public object data;
        /// <summary>The package item this object was made from (null for objects made with new).</summary>
        public PackageItem packageItem;

        public GComponent parent { get; internal set; }
        public DisplayObject displayObject { get; protected set; }
        public bool onStage { get; private set; }
        public bool isDisposed => _disposed;

        public GObject()
        {
            CreateDisplayObject();
            if (displayObject != null) displayObject.gOwner = this;
        }

        protected virtual void CreateDisplayObject() { displayObject = new DisplayObject(); }

        public string resourceURL => packageItem != null ? "ui://" + packageItem.owner.id + packageItem.id : null;

        // ---------------------------------------------------------------- events

        public EventListener onClick => GetListener("onClick");
        public EventListener onTouchBegin => GetListener("onTouchBegin");
        public EventListener onTouchEnd => GetListener("onTouchEnd");
        public EventListener onPositionChanged => GetListener("onPositionChanged");
        public EventListener onSizeChanged => GetListener("onSizeChanged");
        public EventListener onAddedToStage => GetListener("onAddedToStage");
        public EventListener onRemovedFromStage => GetListener("onRemovedFromStage");
        public EventListener onFocusIn => GetListener("onFocusIn");
        public EventListener onFocusOut => GetListener("onFocusOut");

        // ---------------------------------------------------------------- position

        public float x { get => _x; set => SetXY(value, _y); }
        public float y { get => _y; set => SetXY(_x, value); }

        public Vector2 xy { get => new Vector2(_x, _y); set => SetXY(value.x, value.y); }

        public Vector3 position { get => new Vector3(_x, _y, 0f); set => SetXY(value.x, value.y); }

        public void SetXY(float xv, float yv)
        {
            if (_x == xv && _y == yv) return;
            _x = xv;
            _y = yv;
            onPositionChanged.Call();
        }


        // ---------------------------------------------------------------- size

        public float width { get => _width; set => SetSize(value, _height); }
        public float height { get => _height; set => SetSize(_width, value); }

        public Vector2 size { get => new Vector2(_width, _height); set => SetSize(value.x, value.y); }

        public float actualWidth => _width * _scaleX;
        public float actualHeight => _height * _scaleY;

        public void SetSize(float wv, float hv) { SetSize(wv, hv, false); }

        /// <summary>
        /// The ignorePivot argument is not used here, and resizing never moves the object. In
        /// FairyGUI, when the pivot is not an anchor and ignorePivot is false, a resize shifts x
        /// and y so that the pivot point keeps its place.
        /// </summary>
        public void SetSize(float wv, float hv, bool ignorePivot)
        {
            if (wv < 0) wv = 0;
            if (hv < 0) hv = 0;
            if (_width == wv && _height == hv) return;
            _width = wv;
            _height = hv;
            HandleSizeChanged();
            onSizeChanged.Call();
        }

        protected virtual void HandleSizeChanged() { }

        /// <summary>Sizes the object to GRoot's size.</summary>
        public void MakeFullScreen() { SetSize(GRoot.inst.width, GRoot.inst.height); }

        // ---------------------------------------------------------------- scale, pivot, rotation

        public float scaleX { get => _scaleX; set => SetScale(value, _scaleY); }
        public float scaleY { get => _scaleY; set => SetScale(_scaleX, value); }
        public Vector2 scale { get => new Vector2(_scaleX, _scaleY); set => SetScale(value.x, value.y); }

        /// <summary>
        /// Only stores the factors, without FairyGUI's check for unchanged values. There is no
        /// display object to scale as FairyGUI does, so here the factors act only through
        /// actualWidth, actualHeight and the coordinate mapping.
        /// </summary>
        public void SetScale(float wv, float hv)
        {
            _scaleX = wv;
            _scaleY = hv;
        }

        public float pivotX { get => _pivotX; set => SetPivot(value, _pivotY, _pivotAsAnchor); }
        public float pivotY { get => _pivotY; set => SetPivot(_pivotX, value, _pivotAsAnchor); }
        /// <summary>Whether x/y place the pivot (true) or the top-left corner (false).</summary>
        public bool pivotAsAnchor { get => _pivotAsAnchor; set => SetPivot(_pivotX, _pivotY, value); }

        public void SetPivot(float xv, float yv) { SetPivot(xv, yv, false); }

        /// <summary>
        /// Only stores the pivot and the anchor flag. FairyGUI also applies the pivot to the
        /// display object.
        /// </summary>
        public void SetPivot(float xv, float yv, bool asAnchor)
        {
            _pivotX = xv;
            _pivotY = yv;
            _pivotAsAnchor = asAnchor;
        }

        /// <summary>Rotation in degrees, clockwise on screen.</summary>
        public float rotation { get => _rotation; set => _rotation = value; }

        // ---------------------------------------------------------------- looks and state

        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }

        /// <summary>
        /// Only stores the flag. FairyGUI also shows or hides the display object and marks the
        /// parent's bounds as changed.
        /// </summary>
        public bool visible { get => _visible; set => _visible = value; }

        /// <summary>
        /// Only stores the flag. FairyGUI also passes it on to the display object.
        /// </summary>
        public bool touchable { get => _touchable; set => _touchable = value; }

        /// <summary>Enabled = not grayed and touchable.</summary>
        public bool enabled
        {
            get => !_grayed && _touchable;
            set
            {
                _grayed = !value;
                touchable = value;
            }
        }

        /// <summary>Children with a higher sorting order stay above those with a lower one (0 = normal order).</summary>
        public int sortingOrder
        {
            get => _sortingOrder;
            set
            {
                if (value < 0) value = 0;
                if (_sortingOrder == value) return;
                int old = _sortingOrder;
                _sortingOrder = value;
                parent?.ChildSortingOrderChanged(this, old, value);
            }
        }

        public virtual string text { get => null; set { } }
        public virtual string icon { get => null; set { } }

        /// <summary>The GRoot this object is under, or GRoot.inst when it is under none.</summary>
        public GRoot root
        {
            get
            {
                for (GObject p = this; p != null; p = p.parent)
                    if (p is GRoot r) return r;
                return GRoot.inst;
            }
        }

        public void RemoveFromParent() { parent?.RemoveChild(this); }

        /// <summary>Gives this object the stage's focus (the former holder gets onFocusOut).</summary>
        public void RequestFocus() { Stage.inst.focus = this; }

        // ---------------------------------------------------------------- casts

        public GComponent asCom => this as GComponent;

        // ---------------------------------------------------------------- coordinates

        /// <summary>A point of this object's space in its parent's space.</summary>
        internal Vector2 LocalToParent(Vector2 pt)
        {
            float px = _pivotX * _width, py = _pivotY * _height;
            float dx = (pt.x - px) * _scaleX, dy = (pt.y - py) * _scaleY;
            if (_rotation != 0)
            {
                float r = _rotation * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
                float rx = dx * c - dy * s;
                dy = dx * s + dy * c;
                dx = rx;
            }
            float left = _pivotAsAnchor ? _x - px : _x, top = _pivotAsAnchor ? _y - py : _y;
            Vector2 result = new Vector2(left + px + dx, top + py + dy);
            if (parent != null) result -= parent.scrollOffset;
            return result;
        }

        /// <summary>A point of the parent's space in this object's space.</summary>
        internal Vector2 ParentToLocal(Vector2 pt)
        {
            if (parent != null) pt += parent.scrollOffset;
            float px = _pivotX * _width, py = _pivotY * _height;
            float left = _pivotAsAnchor ? _x - px : _x, top = _pivotAsAnchor ? _y - py : _y;
            float dx = pt.x - left - px, dy = pt.y - top - py;
            if (_rotation != 0)
            {
                float r = -_rotation * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
                float rx = dx * c - dy * s;
                dy = dx * s + dy * c;
                dx = rx;
            }
            return new Vector2(px + (_scaleX != 0 ? dx / _scaleX : 0), py + (_scaleY != 0 ? dy / _scaleY : 0));
        }

        /// <summary>A point of this object's space in stage pixels.</summary>
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            GObject o = this;
            for (; !(o is GRoot); o = o.parent)
            {
                pt = o.LocalToParent(pt);
                if (o.parent == null) break;
            }
            return pt * UIContentScaler.scaleFactor;
        }

        /// <summary>A point in stage pixels in this object's space.</summary>
        public Vector2 GlobalToLocal(Vector2 pt)
        {
            pt /= UIContentScaler.scaleFactor;
            List<GObject> chain = new List<GObject>();
            for (GObject o = this; o != null && !(o is GRoot); o = o.parent) chain.Add(o);
            for (int i = chain.Count - 1; i >= 0; i--) pt = chain[i].ParentToLocal(pt);
            return pt;
        }

        /// <summary>A point of this object's space in targetSpace's space (stage pixels when targetSpace is null).</summary>
        public Vector2 TransformPoint(Vector2 pt, GObject targetSpace)
        {
            if (targetSpace == this) return pt;
            pt = LocalToGlobal(pt);
            return targetSpace != null ? targetSpace.GlobalToLocal(pt) : pt;
        }

        /// <summary>The bounds, in targetSpace's space, of a rectangle of this object's space.</summary>
        public Rect TransformRect(Rect rect, GObject targetSpace)
        {
            if (targetSpace == this) return rect;
            Vector2 a = TransformPoint(new Vector2(rect.xMin, rect.yMin), targetSpace);
            Vector2 b = TransformPoint(new Vector2(rect.xMax, rect.yMin), targetSpace);
            Vector2 c = TransformPoint(new Vector2(rect.xMin, rect.yMax), targetSpace);
            Vector2 d = TransformPoint(new Vector2(rect.xMax, rect.yMax), targetSpace);
            float minX = Mathf.Min(a.x, b.x, c.x, d.x), maxX = Mathf.Max(a.x, b.x, c.x, d.x);
            float minY = Mathf.Min(a.y, b.y, c.y, d.y), maxY = Mathf.Max(a.y, b.y, c.y, d.y);
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        // ---------------------------------------------------------------- tweens

        public GTweener TweenMove(Vector2 endValue, float duration) => GTween.To(this, TweenPropType.XY, xy, endValue, duration);
        public GTweener TweenMoveX(float endValue, float duration) => GTween.To(this, TweenPropType.X, new Vector2(_x, 0), new Vector2(endValue, 0), duration);
        public GTweener TweenMoveY(float endValue, float duration) => GTween.To(this, TweenPropType.Y, new Vector2(_y, 0), new Vector2(endValue, 0), duration);
        public GTweener TweenScale(Vector2 endValue, float duration) => GTween.To(this, TweenPropType.Scale, scale, endValue, duration);
        public GTweener TweenScaleX(float endValue, float duration) => GTween.To(this, TweenPropType.ScaleX, new Vector2(_scaleX, 0), new Vector2(endValue, 0), duration);
        public GTweener TweenResize(Vector2 endValue, float duration) => GTween.To(this, TweenPropType.Size, size, endValue, duration);
        public GTweener TweenFade(float endValue, float duration) => GTween.To(this, TweenPropType.Alpha, new Vector2(_alpha, 0), new Vector2(endValue, 0), duration);

        // ---------------------------------------------------------------- construction

        /// <summary>Applies a child element's attributes, once the child is made, as its parent adds it.</summary>
        internal virtual void SetupFromXML(XML xml)
        {
            name = xml.GetAttribute("name", string.Empty);
            string[] v = xml.GetAttributeArray("size");
            if (v != null) SetSize(UIPackage.ParseFloat(v[0]), UIPackage.ParseFloat(v[1]));
            v = xml.GetAttributeArray("xy");
            if (v != null) SetXY(UIPackage.ParseFloat(v[0]), UIPackage.ParseFloat(v[1]));
            v = xml.GetAttributeArray("pivot");
            if (v != null) SetPivot(UIPackage.ParseFloat(v[0]), UIPackage.ParseFloat(v[1]), xml.GetAttributeBool("anchor"));
            visible = xml.GetAttributeBool("visible", true);
            string s = xml.GetAttribute("title") ?? xml.GetAttribute("text");
            if (s != null) text = s;
            s = xml.GetAttribute("icon");
            if (s != null) icon = s;
        }

        // ---------------------------------------------------------------- stage and disposal

        internal virtual void SetOnStage(bool value)
        {
            if (onStage == value) return;
            onStage = value;
            if (value) onAddedToStage.Call();
            else
            {
                if (Stage.inst.focus == this) Stage.inst.focus = null;
                onRemovedFromStage.Call();
            }
        }

        public virtual void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            RemoveFromParent();
            GTween.Kill(this);
            displayObject?.Dispose();
            RemoveEventListeners();
        }

        public override string ToString() => GetType().Name + " " + name;
    }
}
