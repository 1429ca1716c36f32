/*
 * Keeps a keyed list of text entries for one unit and shows only the newest on a DamageNode taken
 * from the unit's main node. addText replaces any entry with the same key and puts it last.
 * removeText and clearText drop entries. update counts down timed entries and refreshes when any
 * expire. refresh shows or hides the node and positions it above the unit plus any head UI height.
 * startWithUnit must run first; stop returns the node through pushDamageNode.
 */
using System.Collections.Generic;
using UnityEngine;
using EducationUI;

/// <summary>
/// 单位头顶的状态文字 (EducationUI.DamageNode): 按key添加/移除，time为显示秒数(0为一直显示，直到移除)
/// 同时有多条时显示最后添加的一条
/// </summary>
public class UnitTextObject
{
    class TextItem
    {
        public string key;
        public string text;
        /// <summary>
        /// Seconds left to show; 0 or below means the entry stays until removed.
        /// </summary>
        public float time;
        public int weaponId;
    }

    public Unit unit { get; private set; }
    public DamageNode textNode { get; private set; }

    private List<TextItem> _items;

    public void startWithUnit(Unit unit)
    {
        this.unit = unit;
        _items = new List<TextItem>();

        textNode = unit.mainNode.popDamageNode();
        // Controllers, scale and pivot are set explicitly instead of relying on the node's current
        // state.
        textNode.page.selectedIndex = 0;
        textNode.hadIcon.selectedIndex = 0;
        unit.mainNode.numberLayer.AddChild(textNode);
        textNode.scale = Vector2.one;
        textNode.SetPivot(0.5f, 0.5f, true);
        textNode.visible = false;
    }

    public void addText(string key, string text, float time, int weaponId = 0)
    {
        // Removing the old entry first makes re-adding a key move it to the end, so it becomes the
        // one shown.
        _items.RemoveAll(x => x.key == key);
        TextItem item = new TextItem();
        item.key = key;
        item.text = text;
        item.time = time;
        item.weaponId = weaponId;
        _items.Add(item);
        refresh();
    }

    public void removeText(string key)
    {
        if (_items.RemoveAll(x => x.key == key) > 0)
        {
            refresh();
        }
    }

    public void clearText()
    {
        _items.Clear();
        refresh();
    }

    public void update(float dt)
    {
        bool changed = false;
        // Iterating backwards lets RemoveAt drop entries without skipping the next one.
        for (int i = _items.Count - 1; i >= 0; i--)
        {
            TextItem item = _items[i];
            if (item.time <= 0f)
            {
                continue;
            }
            item.time -= dt;
            // With time 1.0 and dt 0.6 per frame, the entry goes to 0.4, then to -0.2, and is
            // removed on the second update.
            if (item.time <= 0f)
            {
                _items.RemoveAt(i);
                changed = true;
            }
        }
        // refresh already repositions the node, so the position update runs only when nothing
        // changed.
        if (changed)
        {
            refresh();
        }
        else if (textNode.visible)
        {
            updatePosition();
        }
    }

    public void stop()
    {
        _items.Clear();
        unit.mainNode.pushDamageNode(textNode);
        textNode = null;
        unit = null;
    }

    void refresh()
    {
        if (_items.Count == 0)
        {
            textNode.visible = false;
            return;
        }
        TextItem item = _items[_items.Count - 1];
        textNode.visible = true;
        textNode.showText(item.text, item.weaponId);
        updatePosition();
    }

    void updatePosition()
    {
        HealthUnit healthUnit = unit as HealthUnit;
        float headHeight = healthUnit != null ? healthUnit.headUIHeight : 0f;
        // Moves the node up by the unit height plus headUIHeight; units that are not HealthUnit
        // add 0.
        textNode.xy = unit.node.xy - new Vector2(0, unit.node.height + headHeight);
    }
}
