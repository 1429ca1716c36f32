/*
 * Shows a one-row popup for a weapon whose chips are short. The row holds the chip icon, an
 * owned/required count and the chip title, and the button opens WeaponChipInfoWindow for the same
 * weapon. The constructor sets up the package through reloadView before it stores the weapon
 * config and the required key and count.
 */
using FairyGUI;
using GameEducationUI;

public class WeaponChipNotEnoughWindow : PopupWindow<WeaponChipNotEnoughMainNode>
{
    private BaseUISource _uiSource;
    private WeaponConfig _weaponConfig;
    /// <summary>
    /// Key gives the chip object to look up; Count is the required amount.
    /// </summary>
    private ObjectKeyCount _objectKeyCount;

    public WeaponChipNotEnoughWindow(WeaponConfig weaponConfig, ObjectKeyCount objectKeyCount)
    {
        reloadView();
        _weaponConfig = weaponConfig;
        _objectKeyCount = objectKeyCount;
    }

    private void reloadView()
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "GameEducationUI"
        });
        AddUISource(_uiSource);
        PackageName = "GameEducationUI";
        ResourceName = "WeaponChipNotEnoughMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("碎片不足");
        mainNode.adapterNode.mainNode.btn.title = Common.LocalizedStringForKey("获取途径");
        mainNode.adapterNode.mainNode.btn.onClick.Add(accessEvent);
        mainNode.adapterNode.mainNode.list.itemRenderer = itemRenderer;
        // Exactly one row is rendered, for the single chip in _objectKeyCount.
        mainNode.adapterNode.mainNode.list.numItems = 1;
    }

    private void itemRenderer(int index,GObject obj)
    {
        var node = obj as WeaponChipNotEnoughCellNode;
        node.page.selectedPage = "weaponChip";
        (node.weaponNode as EducationUI.WeaponChipIconNode).Reload(_weaponConfig);
        var objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(_objectKeyCount.Key);
        // The owned count is wrapped in a color tag only when it is below the required count. For
        // example, owning 3 of 10 gives "[color=#FF3300]3[/color]/10", while owning 10 of 10 gives
        // "10/10".
        var format = objectConfig.numerableInst.count >= _objectKeyCount.Count ? "{0}/{1}" : "[color=#FF3300]{0}[/color]/{1}";
        node.countLabel.text = string.Format(format, ObjectConvert.toMPString(objectConfig.numerableInst.count), ObjectConvert.toMPString(_objectKeyCount.Count));
        node.titleLabel.text = Common.LocalizedStringForKey(objectConfig.Title);
    }

    /// <summary>
    /// Opens the info window on top; this window stays open.
    /// </summary>
    private void accessEvent()
    {
        var window = new WeaponChipInfoWindow(_weaponConfig);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }
}
