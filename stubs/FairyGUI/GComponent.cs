// Stand-in for FairyGUI's GComponent: an object holding children (in display order, those with a sorting
// order on top), controllers and transitions. ConstructFromResource builds them from the package item's
// description (see UIPackage.cs), then calls ConstructFromXML, which the generated classes override to
// pick their children, controllers and transitions by index. OnUpdate is called once a frame while the
// component is on stage.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();
        int _sortingChildCount;

        /// <summary>The controllers, in GetControllerAt order.</summary>
        public readonly List<Controller> Controllers = new List<Controller>();
        /// <summary>The transitions, in GetTransitionAt order.</summary>
        public readonly List<Transition> Transitions = new List<Transition>();

        public ScrollPane scrollPane { get; protected set; }

        protected override void CreateDisplayObject() { displayObject = new Container(); }

        public Container container => (Container)displayObject;

        internal Vector2 scrollOffset => scrollPane != null ? new Vector2(scrollPane.posX, scrollPane.posY) : Vector2.zero;

        // ---------------------------------------------------------------- children

        public int numChildren => _children.Count;

        public GObject AddChild(GObject child) => AddChildAt(child, _children.Count);

        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (index < 0 || index > _children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Invalid child index: " + index);
            if (child.parent == this)
            {
                SetChildIndex(child, index);
                return child;
            }
            child.RemoveFromParent();
            child.parent = this;
            int cnt = _children.Count;
            if (child.sortingOrder != 0)
            {
                _sortingChildCount++;
                index = GetInsertPosForSortingChild(child);
            }
            else if (_sortingChildCount > 0 && index > cnt - _sortingChildCount)
                index = cnt - _sortingChildCount;
            _children.Insert(index, child);
            if (onStage) child.SetOnStage(true);
            return child;
        }

        int GetInsertPosForSortingChild(GObject target)
        {
            int i = 0;
            for (; i < _children.Count; i++)
            {
                GObject c = _children[i];
                if (c == target) continue;
                if (target.sortingOrder < c.sortingOrder) break;
            }
            return i;
        }

        internal void ChildSortingOrderChanged(GObject child, int oldValue, int newValue)
        {
            if (newValue == 0)
            {
                _sortingChildCount--;
                SetChildIndex(child, _children.Count);
            }
            else
            {
                if (oldValue == 0) _sortingChildCount++;
                int oldIndex = _children.IndexOf(child);
                _children.RemoveAt(oldIndex);
                _children.Insert(Math.Min(GetInsertPosForSortingChild(child), _children.Count), child);
            }
        }

        public GObject RemoveChild(GObject child) => RemoveChild(child, false);

        public GObject RemoveChild(GObject child, bool dispose)
        {
            int index = _children.IndexOf(child);
            if (index != -1) RemoveChildAt(index, dispose);
            return child;
        }

        public GObject RemoveChildAt(int index) => RemoveChildAt(index, false);

        public virtual GObject RemoveChildAt(int index, bool dispose)
        {
            if (index < 0 || index >= _children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Invalid child index: " + index);
            GObject child = _children[index];
            child.parent = null;
            if (child.sortingOrder != 0) _sortingChildCount--;
            _children.RemoveAt(index);
            if (child.onStage) child.SetOnStage(false);
            if (dispose) child.Dispose();
            return child;
        }

        public GObject GetChildAt(int index)
        {
            if (index < 0 || index >= _children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Invalid child index: " + index + " (" + name + " has " + _children.Count + ")");
            return _children[index];
        }

        /// <summary>The first child with this name, or null.</summary>
        public GObject GetChild(string name)
        {
            foreach (GObject c in _children)
                if (c.name == name) return c;
            return null;
        }

        public int GetChildIndex(GObject child) => _children.IndexOf(child);

        public void SetChildIndex(GObject child, int index)
        {
            int oldIndex = _children.IndexOf(child);
            if (oldIndex == -1) throw new ArgumentException("Not a child of this container");
            if (child.sortingOrder != 0) return;
            int cnt = _children.Count;
            if (_sortingChildCount > 0 && index > cnt - _sortingChildCount - 1) index = cnt - _sortingChildCount - 1;
            if (index < 0) index = 0;
            if (index > cnt - 1) index = cnt - 1;
            _children.RemoveAt(oldIndex);
            _children.Insert(index, child);
        }

        public GObject[] GetChildren() => _children.ToArray();

        // ---------------------------------------------------------------- controllers and transitions

        public void AddController(Controller controller)
        {
            // Only appends the controller. FairyGUI's GComponent also makes this component the
            // controller's parent and applies the controller to the children that depend on it.
            Controllers.Add(controller);
        }

        public Controller GetControllerAt(int index) => Controllers[index];

        public Controller GetController(string name)
        {
            foreach (Controller c in Controllers)
                if (c.name == name) return c;
            return null;
        }

        public Transition GetTransitionAt(int index) => Transitions[index];

        // ---------------------------------------------------------------- construction

        /// <summary>Builds the children, controllers and transitions that the package item describes, then calls ConstructFromXML.</summary>
        public virtual void ConstructFromResource()
        {
            XML xml = packageItem?.componentData;
            if (xml == null) return;
            name = packageItem.name;
            if (xml.HasAttribute("size"))
            {
                string[] s = xml.GetAttributeArray("size");
                SetSize(UIPackage.ParseFloat(s[0]), UIPackage.ParseFloat(s[1]));
            }
            foreach (XML e in xml.Elements())
            {
                if (e.name == "controller") AddController(new Controller(e.GetAttribute("name"), e.GetAttributeArray("pages") ?? new string[0]));
                else if (e.name == "transition") Transitions.Add(new Transition(e));
                else AddChild(packageItem.owner.CreateChild(e));
            }
            ConstructExtension(xml);
            ConstructFromXML(xml);
        }

        /// <summary>Where a widget (button, label, progress bar, list) picks up its parts, before ConstructFromXML.</summary>
        internal virtual void ConstructExtension(XML xml) { }

        /// <summary>Called at the end of ConstructFromResource with the component's description.</summary>
        public virtual void ConstructFromXML(XML xml) { }

        // ---------------------------------------------------------------- frame and stage

        /// <summary>Called once a frame while the component is on stage.</summary>
        protected virtual void OnUpdate() { }

        internal void UpdateTree()
        {
            if (isDisposed) return;
            OnUpdate();
            foreach (GObject c in _children.ToArray())
                if (c is GComponent com && com.parent == this) com.UpdateTree();
        }

        /// <summary>FairyGUI re-batches the meshes drawn for the component; nothing is drawn here, so there is nothing to redo.</summary>
        public void InvalidateBatchingState() { }

        internal override void SetOnStage(bool value)
        {
            if (onStage == value) return;
            base.SetOnStage(value);
            foreach (GObject c in _children.ToArray())
                if (c.parent == this) c.SetOnStage(onStage);
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            foreach (Transition t in Transitions) t.Dispose();
            foreach (Controller c in Controllers) c.Dispose();
            base.Dispose();
            for (int i = _children.Count - 1; i >= 0; --i)
            {
                GObject c = _children[i];
                c.parent = null;
                c.Dispose();
            }
            _children.Clear();
        }
    }
}
