/*
 * Lists every adventure config for testing. OnInit flattens all pools into a map keyed by pool id
 * and adventure id, sorts the keys as strings and shows them in a virtual list. Tapping a row maps
 * it back to its key, reloads that config's content and opens a StageAdventureWindow with an empty
 * callback.
 */
using FairyGUI;
using UnityEngine;
using TestUI;
using System.Collections.Generic;

public class TestAdventureWindow : PopupWindow<TestAdventureNode>
{

    private Dictionary<string, StageAdventureConfig> _adventrueConfigs;
    List<string> _adventureKeys;
    private BaseUISource _uiSource;

    public TestAdventureWindow() : base()
    {
        _uiSource = new BaseUISource(true, "TestUI");
        this.AddUISource(_uiSource);

        this.PackageName = "TestUI";
        this.ResourceName = "TestAdventureNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        mainNode.adapterNode.list.itemRenderer = this.listItemRenderer;
        mainNode.adapterNode.list.SetVirtual();

        _adventrueConfigs = new Dictionary<string, StageAdventureConfig>();

        foreach (var poolRow in DataHandler<StageAdventureDataHandler>.Instance.configRoot.Config)
        {
            var pool = poolRow.Value;
            var key = pool.Id.ToString();
            foreach (var row in pool.Adventure)
            {
                // Keys look like "3-12"; Dictionary.Add throws if two rows share both a pool id
                // and an adventure id.
                _adventrueConfigs.Add(key + "-" + row.Id, row);
            }
        }

        _adventureKeys = DictionaryConvert.getKeysList(_adventrueConfigs);
        // Compares as text, not numbers, so "10-1" sorts before "2-1".
        _adventureKeys.Sort(delegate (string x, string y)
        {
            return x.CompareTo(y);
        });

        mainNode.adapterNode.list.numItems = _adventureKeys.Count;
    }

    void listItemRenderer(int index, GObject obj)
    {
        var key = ListConvert.objectValue(_adventureKeys, index);
        (obj as TestCellNode).title = key;
        (obj as TestCellNode).onClick.Add(this.DispatchTouchEvent);
    }

    void DispatchTouchEvent(EventContext context)
    {
        var btn = context.sender as GButton;
        // In a virtual list the child index differs from the item index, so ChildIndexToItemIndex
        // converts it before the key lookup.
        var itemIndex = mainNode.adapterNode.list.ChildIndexToItemIndex(mainNode.adapterNode.list.GetChildIndex(btn));
        var key = _adventureKeys[itemIndex];
        var level = DictionaryConvert.objectValue(_adventrueConfigs, key);
        level.reloadContent();
        var window = new StageAdventureWindow(false, level, () => { });
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }
}
