// Stand-in for FairyGUI's UIPanel (a scene's FairyGUI panel component) and TypingEffect.
// UIPanel: once packageName and componentName are set, Start adds the package ("UI/" + packageName, unless
// already added), creates the component, sizes it to GRoot and adds it to GRoot under the windows already
// shown (a scene's panel is its base layer). Destroying the panel's GameObject (a scene load does) disposes
// the component.
using UnityEngine;

namespace FairyGUI
{
    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;

        GComponent _ui;

        void Start()
        {
            if (string.IsNullOrEmpty(packageName) || string.IsNullOrEmpty(componentName)) return;
            if (UIPackage.GetByName(packageName) == null) UIPackage.AddPackage("UI/" + packageName);
            _ui = UIPackage.CreateObject(packageName, componentName).asCom;
            _ui.MakeFullScreen();
            GRoot.inst.AddChildAt(_ui, 0);
        }

        void OnDestroy()
        {
            if (_ui != null) _ui.Dispose();
            _ui = null;
        }
    }

    /// <summary>Prints a text field's text one character at a time.</summary>
    public class TypingEffect
    {
        readonly GTextField _textField;
        string _text;
        int _printIndex;
        bool _started;

        public TypingEffect(GTextField textField) { _textField = textField; }

        /// <summary>Takes the field's text and empties the field, ready to print.</summary>
        public void Start()
        {
            _text = _textField.text;
            _printIndex = 0;
            _started = true;
            _textField.text = string.Empty;
        }

        /// <summary>Prints the next character; false when all is printed.</summary>
        public bool Print()
        {
            if (!_started) return false;
            if (_printIndex >= _text.Length)
            {
                _started = false;
                return false;
            }
            _printIndex++;
            _textField.text = _text.Substring(0, _printIndex);
            return true;
        }

        /// <summary>Stops printing and shows the whole text.</summary>
        public void Cancel()
        {
            if (!_started) return;
            _started = false;
            _textField.text = _text;
        }
    }
}
