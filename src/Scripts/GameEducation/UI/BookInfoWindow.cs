/*
 * Shows a popup for one learned book: its level, rate text, title and icon, plus up to two
 * accessory slots filled from the hero's accessories for that book. The constructor only stores
 * the book and hero and registers the UI package. All widgets are filled in OnInit, and Dispose
 * removes the package again.
 */
using System.Collections.Generic;
using DG.Tweening;
using EducationUI;
using FairyGUI;
using GamePauseUI;

public class BookInfoWindow : PopupWindow<BookInfoMainNode>
{
    private BaseUISource _uiSource;

    private BookData _bookData;

    private HeroData _heroData;

    /// <summary>
    /// The two accessory icon widgets in display order; slot i shows the i-th accessory returned
    /// for this book's config id.
    /// </summary>
    private List<WeaponIconNode> _accList;

    public BookInfoWindow(BookData bookData, HeroData heroData)
    {
        this._uiSource = new BaseUISource(true, new string[1] { "GamePauseUI" });
        base.AddUISource(this._uiSource);
        base.PackageName = "GamePauseUI";
        base.ResourceName = "BookInfoMainNode";
        base.ProhibitAppQuit = false;
        this._bookData = bookData;
        this._heroData = heroData;
    }

    public override void Dispose()
    {
        this._uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _accList = new List<WeaponIconNode>();
        _accList.Add(mainNode.adapterNode.mainNode.weaponIcon1 as WeaponIconNode);
        _accList.Add(mainNode.adapterNode.mainNode.weaponIcon2 as WeaponIconNode);
        mainNode.adapterNode.mainNode.levelLabel.text = string.Format(Common.LocalizedStringForKey("LV.{0}"), _bookData.level);
        string currentLevelString = _heroData.getCurrentLevelString(_bookData.config);
        mainNode.adapterNode.mainNode.rateLabel.text = currentLevelString;
        string titleString = _heroData.getTitleString(_bookData.config);
        mainNode.adapterNode.mainNode.titleLabel.text = titleString;
        ObjectConfig objectConfig = _bookData.config.objectConfig;
        mainNode.adapterNode.mainNode.iconNode.url = objectConfig.Url;
        List<AccInstanceData> accInstanceDataByBookId = _heroData.getAccInstanceDataByBookId(_bookData.config.id);
        // A null accessory list counts as zero, so both slots stay hidden. With one accessory,
        // slot one is shown and slot two stays hidden. Accessories beyond the second are never
        // displayed.
        int num = ((accInstanceDataByBookId != null) ? accInstanceDataByBookId.Count : 0);
        int num2 = 0;
        foreach (WeaponIconNode accList in _accList)
        {
            // Each slot is hidden first, so a slot with no matching accessory stays hidden.
            accList.visible = false;
            if (num2 < num)
            {
                AccInstanceData accInstanceData = accInstanceDataByBookId[num2];
                accList.reloadAcc(accInstanceData);
                accList.visible = true;
            }
            num2++;
        }
    }
}
