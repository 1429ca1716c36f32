/*
 * Shows queued combo texts above a unit. startWithUnit creates the node under the hero UI layer,
 * hides it, and subscribes to position changes of both the unit node and the hero layer. addText
 * queues a text and starts playback only when idle. playNext shows one or two texts per animation
 * run and passes itself as the completion callback until the queue is empty. stop unsubscribes and
 * removes the node.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄头顶的连击技能名提示 (EducationUI.ComboGetNode): 按加入顺序播放, 同时到达的两个技能名一起显示
/// </summary>
public class HeroComboDisplayObject
{
    public Unit unit { get; private set; }
    public EducationUI.ComboGetNode comboNode { get; private set; }

    private Queue<string> _texts;

    public void startWithUnit(Unit unit)
    {
        this.unit = unit;
        _texts = new Queue<string>();

        comboNode = EducationUI.ComboGetNode.CreateInstance();
        unit.mainNode.battleNode.heroUINode.AddChild(comboNode);
        comboNode.SetPivot(0.5f, 1f, true);
        comboNode.visible = false;
        onPositionChanged();
        unit.node.onPositionChanged.Add(onPositionChanged);
        unit.mainNode.heroLayer.onPositionChanged.Add(onPositionChanged);
    }

    public void addText(string text)
    {
        _texts.Enqueue(text);
        // The node's visibility doubles as the "playing" flag, so a text added mid-animation
        // simply waits for playNext.
        if (!comboNode.visible)
            playNext();
    }

    public void stop()
    {
        _texts.Clear();
        unit.node.onPositionChanged.Remove(onPositionChanged);
        unit.mainNode.heroLayer.onPositionChanged.Remove(onPositionChanged);
        comboNode.ani.Stop();
        FairyGUIChild.removeFromParent(comboNode, true);
        comboNode = null;
        unit = null;
    }

    void playNext()
    {
        if (_texts.Count == 0)
        {
            comboNode.visible = false;
            return;
        }
        comboNode.visible = true;
        comboNode.node1.textLabel.text = _texts.Dequeue();
        // When more texts are waiting, the next two are shown together and the aniStatus page
        // switches to 1.
        if (_texts.Count > 0)
        {
            comboNode.node2.textLabel.text = _texts.Dequeue();
            comboNode.aniStatus.selectedIndex = 1;
        }
        else
        {
            comboNode.aniStatus.selectedIndex = 0;
        }
        // Playback chains itself: each finished animation calls playNext, which hides the node
        // once the queue is empty.
        comboNode.ani.Play(playNext);
    }

    void onPositionChanged()
    {
        // Position callbacks arriving after stop are ignored.
        if (comboNode == null) return;

        // Takes the top of the unit node (y = -height) in heroUINode coordinates; with pivot (0.5,
        // 1), the node's bottom centre sits there.
        Vector2 p = unit.node.TransformPoint(new Vector2(0f, -unit.node.height), unit.mainNode.battleNode.heroUINode);
        comboNode.xy = p;
    }
}
