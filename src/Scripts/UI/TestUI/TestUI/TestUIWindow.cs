/*
 * Each frame, moves testNode along x in step with the list's horizontal scroll position and logs
 * that position.
 */
using FairyGUI;
using TestUI;
using UnityEngine;
using UnityEngine.Events;

public class TestUIWindow : PopupWindow<TestassssNode>
{
    private BaseUISource _uiSource;

    private float _w;

    public TestUIWindow()
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "TestUI",
        });
        AddUISource(_uiSource);
        PackageName = "TestUI";
        ResourceName = "TestassssNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        // Taken as five widths; for example, actualWidth 100 gives 500.
        _w = actualWidth * 5;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Debug.Log("this.mainNode.list posX " + mainNode.list.scrollPane.posX);
        // posX 250 with _w 500 and actualWidth 100 gives x = 50.
        var mw = mainNode.list.scrollPane.posX / _w * actualWidth;
        mainNode.testNode.x = mw;
    }
}
