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
        int _previousIndex;

        public string name;
        public GComponent parent { get; internal set; }
        /// <summary>True while onChanged is being fired.</summary>
        public bool changing { get; private set; }

        public Controller(string name, IEnumerable<string> pageNames)
        {
            this.name = name;
            _pageNames = new List<string>(pageNames);
            _selectedIndex = _pageNames.Count > 0 ? 0 : -1;
            _previousIndex = -1;
        }

        public EventListener onChanged => GetListener("onChanged");

        public int pageCount => _pageNames.Count;

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value) return;
                if (value < -1 || value > _pageNames.Count - 1) throw new IndexOutOfRangeException("index out of bounds: " + value);
                changing = true;
                _previousIndex = _selectedIndex;
                _selectedIndex = value;
                onChanged.Call();
                changing = false;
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

        public int previsousIndex => _previousIndex;

        public string GetPageName(int index) => _pageNames[index];
        public bool HasPage(string aName) => _pageNames.Contains(aName);

        public void Dispose() { RemoveEventListeners(); }
    }
}
