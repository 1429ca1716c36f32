/*
 * Popup showing a fixed localized tips heading and the localized title and description of
 * educationData's good-evil config. Its package is added in the constructor and removed in
 * Dispose.
 */
using GoodEvilInfoUI;

public class GoodEvilInfoWindow : PopupWindow<GoodEvilInfoUI.GoodEvilInfoMainNode>
{
    BaseUISource _uiSource;
    public GoodEvilInfoWindow()
    {
        _uiSource = new BaseUISource(true, "GoodEvilInfoUI");
        AddUISource(_uiSource);
        PackageName = "GoodEvilInfoUI";
        ResourceName = "GoodEvilInfoMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    //--------------------------------- override ----------------------------------//

    protected override void OnInit()
    {
        base.OnInit();
        GoodEvilInfoNode node = mainNode.adapterNode.mainNode;
        node.tipsLabel.text = Common.LocalizedStringForKey("善恶值提升和下降技巧");
        // Both texts are read once in OnInit, so the window doesn't follow later config changes.
        node.titleLabel.text = Common.LocalizedStringForKey(educationData.goodEvilConfig.title);
        node.effectDescLabel.text = Common.LocalizedStringForKey(educationData.goodEvilConfig.desc);
    }
}
