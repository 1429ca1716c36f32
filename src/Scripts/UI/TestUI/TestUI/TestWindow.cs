/*
 * Gives its main node a reference to this window and to educationNode when it initializes.
 */
using FairyGUI;
using TestUI;

public class TestWindow : PopupWindow<TestNode>
{
    private BaseUISource _uiSource;

    public TestWindow()
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "TestUI",
        });
        AddUISource(_uiSource);
        PackageName = "TestUI";
        ResourceName = "TestNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        mainNode.testWindow = this;
        mainNode.eduNode = educationNode;
    }
}
