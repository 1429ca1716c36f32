// Stand-in for FairyGUI's widgets: GButton, GLabel, GProgressBar (components that drive their "title",
// "icon", "bar" children and "button" controller), GTextField / GRichTextField / GTextInput (text holders),
// GLoader (an url), GGraph (a shape, or a native object such as a Spine wrapper), GImage, GGroup,
// GMovieClip. Nothing is drawn: each keeps the values the game sets and reads.
using System;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GButton : GComponent
    {
        protected GObject _titleObject;
        protected GObject _iconObject;
        protected Controller _buttonController;
        string _title;
        string _icon;
        bool _selected;

        public const string UP = "up";
        public const string DOWN = "down";

        /// <summary>The button's title, shown by its "title" child.</summary>
        public string title
        {
            get => _title;
            set
            {
                _title = value;
                if (_titleObject != null) _titleObject.text = value;
            }
        }

        public override string text { get => title; set => title = value; }

        /// <summary>The button's icon url, shown by its "icon" child.</summary>
        public override string icon
        {
            get => _icon;
            set
            {
                _icon = value;
                if (_iconObject != null) _iconObject.icon = value;
            }
        }

        /// <summary>Selected state; the "button" controller shows page "down" when selected, "up" otherwise.</summary>
        public bool selected
        {
            get => _selected;
            set
            {
                if (_selected == value) return;
                _selected = value;
                if (_buttonController != null && _buttonController.HasPage(value ? DOWN : UP))
                    _buttonController.selectedPage = value ? DOWN : UP;
            }
        }

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _iconObject = GetChild("icon");
            _buttonController = GetController("button");
            // a check button (mode="Check") turns its selected state over on each click, before the click's other listeners
            if (xml.GetAttribute("mode") == "Check") onClick.Add(() => selected = !selected);
            if (_titleObject != null && _title == null) _title = _titleObject.text;
            if (_iconObject != null && _icon == null) _icon = _iconObject.icon;
        }
    }

    public class GLabel : GComponent
    {
        protected GObject _titleObject;
        protected GObject _iconObject;

        public string title
        {
            get => _titleObject?.text;
            set { if (_titleObject != null) _titleObject.text = value; }
        }

        public override string text { get => title; set => title = value; }

        public override string icon
        {
            get => _iconObject?.icon;
            set { if (_iconObject != null) _iconObject.icon = value; }
        }

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _iconObject = GetChild("icon");
        }
    }

    public class GProgressBar : GComponent
    {
        GObject _titleObject;
        GObject _barObject;
        float _barMaxWidth;
        double _value = 50;

        public double value { get => _value; set { _value = value; Update(); } }

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _barObject = GetChild("bar");
            if (_barObject != null) _barMaxWidth = _barObject.width;
            Update();
        }

        /// <summary>The value is a percentage (of 0 to 100): the title shows it; the bar's width follows it.</summary>
        public void Update()
        {
            float percent = (float)Math.Min(Math.Max(_value / 100, 0), 1);
            if (_titleObject != null) _titleObject.text = Mathf.RoundToInt(percent * 100) + "%";
            if (_barObject != null) _barObject.width = _barMaxWidth * percent;
        }
    }

    public class GTextField : GObject
    {
        protected string _text = string.Empty;
        TextFormat _textFormat = new TextFormat();

        protected override void CreateDisplayObject() { displayObject = new DisplayObject(); }

        public override string text { get => _text; set => _text = value ?? string.Empty; }

        public TextFormat textFormat
        {
            get => _textFormat;
            set { if (!ReferenceEquals(_textFormat, value)) _textFormat.CopyFrom(value); }
        }
    }

    public class GRichTextField : GTextField
    {
    }

    public class GTextInput : GTextField
    {
        protected override void CreateDisplayObject() { displayObject = new InputTextField(); }

        public InputTextField inputTextField => (InputTextField)displayObject;

        public override string text
        {
            get => _text;
            set
            {
                _text = value ?? string.Empty;
                if (caretPosition > _text.Length) caretPosition = _text.Length;
            }
        }

        /// <summary>Where typing goes in the text (0 = before the first character).</summary>
        public int caretPosition { get; set; }
    }

    public class GLoader : GObject
    {
        string _url;

        protected override void CreateDisplayObject() { displayObject = new Container(); }

        /// <summary>The shown resource's url (nothing is loaded: there is no art).</summary>
        public string url { get => _url; set => _url = value; }

        public override string icon { get => _url; set => _url = value; }
    }

    public class GGraph : GObject
    {
        protected override void CreateDisplayObject() { displayObject = new DisplayObject(); }

        public Color color { get; set; } = Color.white;

        /// <summary>Shows a native display object (a GoWrapper, SaWrapper) in place of the shape; null returns to a plain
        /// shape. The replaced object is let go, not disposed (its owner keeps it).</summary>
        public void SetNativeObject(DisplayObject obj)
        {
            if (displayObject == obj) return;
            if (obj == null) obj = new DisplayObject();
            displayObject = obj;
            displayObject.gOwner = this;
        }

        public void DrawRect(float aWidth, float aHeight, int lineSize, Color lineColor, Color fillColor)
        {
            SetSize(aWidth, aHeight);
            color = fillColor;
        }
    }

    public class GImage : GObject
    {
    }

    public class GGroup : GObject
    {
        protected override void CreateDisplayObject() { displayObject = null; }
    }

    public class GMovieClip : GObject
    {
    }
}
