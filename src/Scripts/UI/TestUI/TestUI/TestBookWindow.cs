/*
 * Lists every book config in a virtual list; clicking a row adds one copy of that book to the hero
 * through addBook with the flag set to false. Each cell keeps its BookConfig in data, so the click
 * handler reads the config back from the clicked cell.
 */
using System.Collections.Generic;
using FairyGUI;
using TestUI;

public class TestBookWindow : PopupWindow<TestBookNode>
{
    private BaseUISource _uiSource;
    private List<BookConfig> _bookConfigs;

    public TestBookWindow()
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "TestUI",
        });
        AddUISource(_uiSource);
        PackageName = "TestUI";
        ResourceName = "TestBookNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        // The configs are copied out of the dictionary into a list so rows can be addressed by
        // index.
        _bookConfigs = DictionaryConvert.getValuesList(DataHandler<BookDataHandler>.Instance.configRoot.bookConfigs);
        mainNode.adapterNode.list.itemRenderer = listItemRenderer;
        mainNode.adapterNode.list.onClickItem.Add(itemClickEvent);
        // Set before numItems so only visible cells are created; recycled cells are rendered
        // again, which is why data is reassigned each time.
        mainNode.adapterNode.list.SetVirtual();
        mainNode.adapterNode.list.numItems = _bookConfigs.Count;
    }

    private void listItemRenderer(int index, GObject obj)
    {
        BookConfig bookConfig = ListConvert.objectValue(_bookConfigs, index);
        (obj as TestUI.TestCellNode).title = Common.LocalizedStringForKey(bookConfig.objectConfig.Title);
        (obj as TestUI.TestCellNode).data = bookConfig;
    }

    private void itemClickEvent(EventContext context)
    {
        var itemObject = context.data as TestUI.TestCellNode;
        var bookConfig = itemObject.data as BookConfig;
        educationNode.unitMgr.hero.addBook(bookConfig, 1, false);
    }
}
