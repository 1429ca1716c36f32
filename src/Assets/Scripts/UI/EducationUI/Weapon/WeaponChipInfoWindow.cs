/*
 * Shows a popup with one weapon's chip details. The constructor registers the WeaponChipInfoUI
 * package and stores the config. OnInit fills the title, the chip icon, a localized heading and
 * the config's localized getString text. Dispose removes the package again.
 */
using FairyGUI;
using WeaponChipInfoUI;

/// <summary>
/// 武器碎片的获取途径
/// </summary>
public class WeaponChipInfoWindow : PopupWindow<WeaponChipInfoMainNode>
{
    private BaseUISource _uiSource;
    private WeaponConfig _weaponConfig;

    public WeaponChipInfoWindow(WeaponConfig weaponConfig)
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "WeaponChipInfoUI"
        });
        AddUISource(_uiSource);
        PackageName = "WeaponChipInfoUI";
        ResourceName = "WeaponChipInfoMainNode";
        _weaponConfig = weaponConfig;
    }

    public override void Dispose()
    {
        // The package is removed before base teardown, so it goes away together with the window
        // that added it.
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        WeaponChipInfoNode node = mainNode.adapterNode.mainNode;
        node.titleLabel.text = Common.LocalizedStringForKey(_weaponConfig.objectConfig.Title);
        (node.iconNode as EducationUI.WeaponChipIconNode).Reload(_weaponConfig);
        node.getLabel.text = Common.LocalizedStringForKey("获取途径");
        node.getDescLabel.getDescLabel.text = Common.LocalizedStringForKey(_weaponConfig.getString);
    }
}
