/*
 * Runs the in-battle pause popup: one list showing the hero's attack and health, the learned books
 * and, once the combo system is unlocked, the learned combos. reloadData flattens all of these
 * into _list, where each row is either a section title or a book or combo entry. itemProvider and
 * itemRender read that same list by index to pick and fill the cell type. Clicking a book or combo
 * row opens its detail popup. The exit button asks for confirmation before ending the battle, and
 * continue just closes the window.
 */
using System.Collections.Generic;
using FairyGUI;
using GamePauseUI;

/// <summary>
/// One row of the pause list: a title row when title is set, otherwise a book or combo row. A false
/// hadLine selects the second state of title cells and is set on the placeholder rows.
/// </summary>
public class GamePauseUIData
{
    public BookData bookData;

    public ComboBookData comboBookData;

    public string title;

    public bool hadLine = true;
}
public class GamePauseWindow : BattleWindow<GamePauseMainNode>
{
    private BaseUISource _uiSource;
    /// <summary>
    /// Rows in display order; row 0 is always the attribute header, which the provider and renderer
    /// single out by its index.
    /// </summary>
    private List<GamePauseUIData> _list;

    public GamePauseWindow()
    {
        this._uiSource = new BaseUISource(true, new string[1] { "GamePauseUI" });
        base.AddUISource(this._uiSource);
        base.PackageName = "GamePauseUI";
        base.ResourceName = "GamePauseMainNode";
        base.ProhibitAppQuit = false;
    }

    public override void Dispose()
    {
        this._uiSource.RemovePackage();
        base.Dispose();
    }

    private void reloadData()
    {
        List<BookData> valuesList = DictionaryConvert.getValuesList<int, BookData>(educationNode.unitMgr.hero.heroData.heroBookData.bookDatas);
        // Books are shown in ascending level order, so levels 3, 1, 2 appear as 1, 2, 3.
        valuesList.Sort((BookData x, BookData y) => x.level.CompareTo(y.level));
        List<ComboBookData> list = new List<ComboBookData>();
        foreach (ComboBookData comboData in educationNode.unitMgr.hero.heroData.heroComboData.comboDatas)
        {
            list.Add(comboData);
        }
        // Combos with status 2 are moved ahead of all others. List.Sort is not stable, so the
        // order within each group is not kept.
        list.Sort(delegate (ComboBookData x, ComboBookData y)
        {
            bool lhs = x.status == 2;
            bool rhs = y.status == 2;
            return -lhs.CompareTo(rhs);
        });
        _list = new List<GamePauseUIData>();
        GamePauseUIData gamePauseUIData = new GamePauseUIData();
        gamePauseUIData.title = Common.LocalizedStringForKey("当前属性");
        _list.Add(gamePauseUIData);
        GamePauseUIData gamePauseUIData2 = new GamePauseUIData();
        gamePauseUIData2.title = Common.LocalizedStringForKey("已学秘籍");
        _list.Add(gamePauseUIData2);
        // An empty section still gets a placeholder title row with hadLine cleared below its
        // heading.
        if (valuesList.Count == 0)
        {
            GamePauseUIData gamePauseUIData3 = new GamePauseUIData();
            gamePauseUIData3.title = Common.LocalizedStringForKey("无");
            gamePauseUIData3.hadLine = false;
            _list.Add(gamePauseUIData3);
        }
        else
        {
            foreach (BookData item in valuesList)
            {
                GamePauseUIData bookItemData = new GamePauseUIData();
                bookItemData.bookData = item;
                _list.Add(bookItemData);
            }
        }
        if (DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("comboBook"))
        {
            GamePauseUIData gamePauseUIData4 = new GamePauseUIData();
            gamePauseUIData4.title = Common.LocalizedStringForKey("已学组合技");
            _list.Add(gamePauseUIData4);
            if (list.Count == 0)
            {
                GamePauseUIData gamePauseUIData5 = new GamePauseUIData();
                gamePauseUIData5.title = Common.LocalizedStringForKey("无");
                gamePauseUIData5.hadLine = false;
                _list.Add(gamePauseUIData5);
            }
            else
            {
                foreach (ComboBookData item2 in list)
                {
                    GamePauseUIData gamePauseUIData6 = new GamePauseUIData();
                    gamePauseUIData6.comboBookData = item2;
                    _list.Add(gamePauseUIData6);
                }
            }
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        reloadData();
        GamePauseNode mainNode = this.mainNode.adapterNode.mainNode;
        mainNode.exitBtn.onClick.Add(exitBtnEvent);
        mainNode.exitBtn.GetChild("titleLabel").text = Common.LocalizedStringForKey("返回主界面");
        mainNode.continueBtn.onClick.Add(continueBtnEvent);
        mainNode.continueBtn.GetChild("titleLabel").text = Common.LocalizedStringForKey("继续游戏");
        mainNode.bookList.itemProvider = itemProvider;
        mainNode.bookList.itemRenderer = itemRender;
        mainNode.bookList.onClickItem.Add(itemClickEvent);
        mainNode.bookList.numItems = _list.Count;
    }

    /// <summary>
    /// Must agree with itemRender: row 0 uses the attribute header resource, other title rows use
    /// the title cell, and every book or combo row uses the book cell.
    /// </summary>
    private string itemProvider(int index)
    {
        if (_list[index].title != null)
        {
            if (index == 0)
            {
                return "ui://2e3p4kveie11i";
            }
            return "ui://2e3p4kvejez3f";
        }
        return "ui://2e3p4kveeogg5";
    }

    private void itemRender(int index, GObject obj)
    {
        GamePauseUIData gamePauseUIData = _list[index];
        if (gamePauseUIData.title != null)
        {
            if (index == 0)
            {
                HeroAttributeInfoNode heroAttributeInfoNode = obj as HeroAttributeInfoNode;
                heroAttributeInfoNode.titleNode.title = gamePauseUIData.title;
                heroAttributeInfoNode.atkLabel.text = $"{ObjectConvert.toMPString(educationData.heroData.attack)}";
                heroAttributeInfoNode.hpLabel.text = $"{ObjectConvert.toMPString(educationData.heroData.health)}";
                heroAttributeInfoNode.titleNode.status.selectedIndex = (gamePauseUIData.hadLine ? 0 : 1);
            }
            else
            {
                (obj as PauseTitleCellNode).title = gamePauseUIData.title;
                (obj as PauseTitleCellNode).status.selectedIndex = (gamePauseUIData.hadLine ? 0 : 1);
            }
        }
        else if (gamePauseUIData.bookData != null || gamePauseUIData.comboBookData != null)
        {
            // A combo row is read through its book data, so level, icon and title come from the
            // same fields for both kinds of row.
            BookData bookData = ((gamePauseUIData.bookData != null) ? gamePauseUIData.bookData : gamePauseUIData.comboBookData);
            ObjectConfig objectConfig = bookData.config.objectConfig;
            BookCellNode obj2 = obj as BookCellNode;
            obj2.data = gamePauseUIData;
            obj2.iconNode.url = objectConfig.Url;
            obj2.title = Common.LocalizedStringForKey(objectConfig.Title);
            obj2.levelLabel.text = string.Format(Common.LocalizedStringForKey("LV.{0}"), bookData.level);
            obj2.status.selectedIndex = 0;
            // Combo rows whose status is not 2 use the cell's second state; books and status-2
            // combos keep the first.
            if (gamePauseUIData.comboBookData != null && gamePauseUIData.comboBookData.status != 2)
            {
                obj2.status.selectedIndex = 1;
            }
        }
    }

    private void itemClickEvent(EventContext context)
    {
        // Only book cells are cast here; a click on a title or attribute row fails the cast and is
        // ignored.
        BookCellNode bookCellNode = context.data as BookCellNode;
        if (bookCellNode == null)
        {
            return;
        }
        GamePauseUIData gamePauseUIData = bookCellNode.data as GamePauseUIData;
        if (gamePauseUIData != null)
        {
            if (gamePauseUIData.bookData != null)
            {
                BookInfoWindow window = new BookInfoWindow(gamePauseUIData.bookData, educationData.heroData);
                SingletonData<PopupManager>.Instance.ShowWindow(window);
            }
            else if (gamePauseUIData.comboBookData != null)
            {
                // The combo popup gets combo data looked up again by config id through
                // educationData, not the row's own object.
                ComboWindow window2 = new ComboWindow(educationData.getComboData(gamePauseUIData.comboBookData.config.id));
                SingletonData<PopupManager>.Instance.ShowWindow(window2);
            }
        }
    }

    private void exitBtnEvent()
    {
        string title = Common.LocalizedStringForKey("返回主页");
        string description = Common.LocalizedStringForKey("确定返回主页吗?本局游戏将不会有任收益。");
        // The confirm callback ends the battle, hides every popup, stops the music and opens the
        // education window; cancel does nothing.
        CommonUI.SimpleAlertWindow window = new CommonUI.SimpleAlertWindow(title, description, SimpleAlertWindowType.ConfirmBtn, delegate
        {
            educationNode.forceEndBattle();
            SingletonData<PopupManager>.Instance.HideAllWindow();
            GameSoundManager.stopMusic();
            SingletonData<PopupManager>.Instance.ShowWindow<GameEducationWindow>();
        }, delegate
        {
        });
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }

    private void continueBtnEvent()
    {
        CloseBtnEvent();
    }
}
