// Stand-in for FairyGUI's GList, its ScrollPane and GObjectPool. A list makes its items from its default
// item (or the url itemProvider gives) through a pool, lays them out in one column, calls itemRenderer for
// each when numItems is set, and fires onClickItem (context data = the item) when an item's onClick is
// called, selecting it. A virtual list holds all its items too (nothing scrolls out of a screen here), so
// child index and item index are the same.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);
    public delegate string ListItemProvider(int index);

    public class GList : GComponent
    {
        readonly GObjectPool _pool = new GObjectPool(null);
        bool _virtual;

        /// <summary>The url of the items made when no itemProvider says otherwise.</summary>
        public string defaultItem;
        public ListItemRenderer itemRenderer;
        public ListItemProvider itemProvider;
        /// <summary>Whether invisible items take no room in the layout.</summary>
        public bool foldInvisibleItems;

        public GList()
        {
            scrollPane = new ScrollPane(this);
        }

        public EventListener onClickItem => GetListener("onClickItem");

        internal override void SetupFromXML(XML xml)
        {
            base.SetupFromXML(xml);
            string item = xml.GetAttribute("defaultItem");
            if (item != null) defaultItem = UIPackage.NormalizeURL(item) ?? item;
        }

        // ---------------------------------------------------------------- items

        public int numItems
        {
            get => numChildren;
            set
            {
                int cnt = numChildren;
                if (value > cnt)
                {
                    for (int i = cnt; i < value; i++)
                        AddItemFromPool(itemProvider != null ? itemProvider(i) : null);
                }
                else RemoveChildrenToPool(value, cnt - 1);
                if (itemRenderer != null)
                    for (int i = 0; i < value; i++) itemRenderer(i, GetChildAt(i));
                Layout();
            }
        }

        public GObject GetFromPool(string url) => _pool.GetObject(string.IsNullOrEmpty(url) ? defaultItem : url);

        public void ReturnToPool(GObject obj) { _pool.ReturnObject(obj); }

        public GObject AddItemFromPool(string url)
        {
            GObject obj = GetFromPool(url);
            if (obj == null) throw new Exception("FairyGUI: list " + name + " cannot make an item from '" + (url ?? defaultItem) + "'");
            return AddChild(obj);
        }

        public void RemoveChildToPoolAt(int index) { ReturnToPool(RemoveChildAt(index)); }

        public void RemoveChildrenToPool(int beginIndex, int endIndex)
        {
            if (endIndex < 0 || endIndex >= numChildren) endIndex = numChildren - 1;
            for (int i = beginIndex; i <= endIndex; ++i) RemoveChildToPoolAt(beginIndex);
        }

        public override GObject AddChildAt(GObject child, int index)
        {
            base.AddChildAt(child, index);
            child.onClick.Add(ClickItem);
            return child;
        }

        public override GObject RemoveChildAt(int index, bool dispose)
        {
            GObject child = base.RemoveChildAt(index, dispose);
            child.onClick.Remove(ClickItem);
            return child;
        }

        void ClickItem(EventContext context)
        {
            GObject item = (GObject)context.sender;
            if (item.parent != this) return;
            if (item is GButton) selectedIndex = GetChildIndex(item);
            ScrollToView(GetChildIndex(item));
            onClickItem.Call(item);
        }

        // ---------------------------------------------------------------- selection

        /// <summary>The first selected item (a button item whose selected is set), or -1; setting selects that item only.</summary>
        public int selectedIndex
        {
            get
            {
                for (int i = 0; i < numChildren; i++)
                    if (_children[i] is GButton b && b.selected) return i;
                return -1;
            }
            set
            {
                for (int i = 0; i < numChildren; i++)
                    if (_children[i] is GButton b) b.selected = i == value;
            }
        }

        // ---------------------------------------------------------------- virtual list

        /// <summary>Makes the list virtual: here every item is held, so this changes nothing in how items are made.</summary>
        public void SetVirtual() { _virtual = true; }

        public int ChildIndexToItemIndex(int index) => index;

        // ---------------------------------------------------------------- layout and scrolling

        /// <summary>Stacks the items in one column (invisible ones take no room when foldInvisibleItems).</summary>
        void Layout()
        {
            float y = 0;
            foreach (GObject c in _children)
            {
                if (foldInvisibleItems && !c.visible) continue;
                c.SetXY(c.pivotAsAnchor ? c.pivotX * c.width : 0, c.pivotAsAnchor ? y + c.pivotY * c.height : y);
                y += c.height;
            }
        }

        public void ScrollToView(int index) { ScrollToView(index, false, false); }
        public void ScrollToView(int index, bool ani) { ScrollToView(index, ani, false); }

        /// <summary>Scrolls so that the item is in view (at the top when setFirst).</summary>
        public void ScrollToView(int index, bool ani, bool setFirst)
        {
            if (index < 0 || index >= numChildren) return;
            scrollPane.ScrollToView(GetChildAt(index), ani, setFirst);
        }

        /// <summary>Sizes the list to hold its first itemCount items (at least minSize high).</summary>
        public void ResizeToFit(int itemCount) { ResizeToFit(itemCount, 0); }

        public void ResizeToFit(int itemCount, int minSize)
        {
            Layout();
            float h = 0, w = width;
            int n = 0;
            foreach (GObject c in _children)
            {
                if (n >= itemCount) break;
                if (foldInvisibleItems && !c.visible) continue;
                h = c.y - (c.pivotAsAnchor ? c.pivotY * c.height : 0) + c.height;
                n++;
            }
            SetSize(w, Math.Max(h, minSize));
        }
    }

    public class ScrollPane : EventDispatcher
    {
        readonly GComponent _owner;
        float _xPos, _yPos;

        public ScrollPane(GComponent owner) { _owner = owner; }

        /// <summary>Whether dragging scrolls (there is no dragging here; the game switches it off and on).</summary>
        public bool touchEffect { get; set; } = true;

        public float viewWidth => _owner.width;
        public float viewHeight => _owner.height;

        /// <summary>The extent of the owner's visible children.</summary>
        public float contentWidth
        {
            get
            {
                float w = 0;
                foreach (GObject c in _owner._children)
                    if (c.visible) w = Math.Max(w, c.x - (c.pivotAsAnchor ? c.pivotX * c.width : 0) + c.actualWidth);
                return w;
            }
        }

        public float contentHeight
        {
            get
            {
                float h = 0;
                foreach (GObject c in _owner._children)
                    if (c.visible) h = Math.Max(h, c.y - (c.pivotAsAnchor ? c.pivotY * c.height : 0) + c.actualHeight);
                return h;
            }
        }

        public float posX { get => _xPos; set => SetPosX(value, false); }
        public float posY { get => _yPos; set => SetPosY(value, false); }

        public void SetPosX(float value, bool ani)
        {
            value = Mathf.Clamp(value, 0, Math.Max(0, contentWidth - viewWidth));
            if (value == _xPos) return;
            _xPos = value;
        }

        public void SetPosY(float value, bool ani)
        {
            value = Mathf.Clamp(value, 0, Math.Max(0, contentHeight - viewHeight));
            if (value == _yPos) return;
            _yPos = value;
        }

        /// <summary>Scrolls so that a child is in view (at the top / left when setFirst).</summary>
        public void ScrollToView(GObject obj, bool ani, bool setFirst)
        {
            float top = obj.y - (obj.pivotAsAnchor ? obj.pivotY * obj.height : 0);
            float left = obj.x - (obj.pivotAsAnchor ? obj.pivotX * obj.width : 0);
            if (setFirst || top < _yPos) SetPosY(top, ani);
            else if (top + obj.actualHeight > _yPos + viewHeight) SetPosY(top + obj.actualHeight - viewHeight, ani);
            if (left < _xPos) SetPosX(left, ani);
            else if (left + obj.actualWidth > _xPos + viewWidth) SetPosX(left + obj.actualWidth - viewWidth, ani);
        }
    }

    /// <summary>Objects kept for reuse, by resource url.</summary>
    public class GObjectPool
    {
        readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();

        /// <summary>In Unity, pooled objects are parked under manager; here they are only kept.</summary>
        public GObjectPool(Transform manager) { }

        public void Clear()
        {
            foreach (Queue<GObject> q in _pool.Values)
                foreach (GObject obj in q) obj.Dispose();
            _pool.Clear();
        }

        /// <summary>A pooled object of this url, or a new one.</summary>
        public GObject GetObject(string url)
        {
            url = UIPackage.NormalizeURL(url);
            if (url == null) return null;
            if (_pool.TryGetValue(url, out Queue<GObject> q))
                while (q.Count > 0)
                {
                    GObject obj = q.Dequeue();
                    if (!obj.isDisposed) return obj;
                }
            return UIPackage.CreateObjectFromURL(url);
        }

        public void ReturnObject(GObject obj)
        {
            string url = obj.resourceURL;
            if (url == null) return;
            if (!_pool.TryGetValue(url, out Queue<GObject> q))
            {
                q = new Queue<GObject>();
                _pool[url] = q;
            }
            q.Enqueue(obj);
        }
    }
}
