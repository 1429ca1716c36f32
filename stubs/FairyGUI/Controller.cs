// Stand-in for FairyGUI's Controller: a component's named set of pages, one selected. Changing the selection
// fires onChanged (sender = the controller). What the pages show (gears) is not modelled: nothing is drawn.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public class Controller : EventDispatcher
    {
        readonly List<string> _pageNames;
        int _selectedIndex;

        public string name;

        public Controller(string name, IEnumerable<string> pageNames)
        {
            this.name = name;
            _pageNames = new List<string>(pageNames);
            _selectedIndex = _pageNames.Count > 0 ? 0 : -1;
        }

        public EventListener onChanged => GetListener("onChanged");

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value) return;
                if (value < -1 || value > _pageNames.Count - 1) throw new IndexOutOfRangeException("index out of bounds: " + value);
                _selectedIndex = value;
                onChanged.Call();
            }
        }

        /// <summary>The selected page's name; setting an unknown name selects the first page.</summary>
        public string selectedPage
        {
            get => _selectedIndex == -1 ? null : _pageNames[_selectedIndex];
            set
            {
                int i = _pageNames.IndexOf(value);
                if (i == -1) i = 0;
                selectedIndex = i;
            }
        }

        public bool HasPage(string aName) => _pageNames.Contains(aName);

        public void Dispose() { RemoveEventListeners(); }
    }
}
