/*
 * Combo definitions: each ComboConfig lists which books make up the combo and how many of each.
 * ComboConfigRoot loads all combos, then links every combo to its larger parent combos. Book
 * configs are looked up in the book data handler's config root, so that root must already be
 * loaded when combos initialize. After the root constructor runs, each combo knows its parents
 * ordered from most to fewest books. For each parent, it also knows how many more of every book it
 * needs.
 */
using System;
using System.Collections.Generic;


public class ComboId
{
    public const int increaseHealth         = 1;
    public const int increaseAttack         = 2;
    public const int dugujiujian            = 3;
    public const int wanjianchaozong        = 4;
    public const int houfazhiren            = 5;
    public const int lingboweibu            = 6;
    public const int yixinghuanying         = 7;
    public const int zhuizongzhadan         = 8;
    public const int jianqibiren            = 9;
    /// <summary>
    /// Combo ids are offset by BaseId to form book skill ids, so combo 3 becomes skill id 1003 and
    /// name "HeroBookSkill1003".
    /// </summary>
    public const int BaseId                 = 1000;

    public static string SkillName(int id)
    {
        return "HeroBookSkill" + (BaseId + id);
    }
    public static string SkillTag(int id)
    {
        return "Combo" + id;
    }
    public static int BookSkillId(int id)
    {
        return BaseId + id;
    }

    public static string SkillNameByBookId(int id)
    {
        return "HeroBookSkill" + id;
    }
    /// <summary>
    /// Reverses the offset for the tag, so book id 1003 gives "Combo3".
    /// </summary>
    public static string SkillTagByBookId(int id)
    {
        return "Combo" + (id - BaseId);
    }
    public static int BookSkillIdByBookId(int id)
    {
        return id;
    }
}

public class ComboConfig : BookConfig
{
    public override string objectType {
        get
        {
            return "combo";
        }
    }

    /// <summary>
    /// Maps each distinct book config to how many copies the combo needs; bookCons holds the same
    /// books expanded to one entry per copy.
    /// </summary>
    public Dictionary<BookConfig, int> bookConfigs {
        get;
        private set;
    }

    public List<BookConfig> bookCons {
        get;
        private set;
    }

    public ExtendList<ComboConfig> parentCons {
        get;
        private set;
    }

    public Dictionary<ComboConfig, Dictionary<int, int>> parentExtraBookCount {
        get;
        private set;
    }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        this.bookConfigs = new Dictionary<BookConfig, int>();
        this.bookCons = new List<BookConfig>();
        var combo = DictionaryConvert.dictionaryValue(parameters, "combo");
        if(combo != null)
        {
            foreach(var item in combo)
            {
                // Each combo entry maps a book id key to a required count. A count of 0 records
                // the book in bookConfigs but adds nothing to bookCons.
                int id = ObjectConvert.toInt(item.Key, 0);
                int count = ObjectConvert.toInt(item.Value, 0);
                BookConfig bookConfig = DictionaryConvert.objectValue(DataHandler<BookDataHandler>.Instance.configRoot.bookConfigs, id, null);
                this.bookConfigs[bookConfig] = count;
                for(int i=0;i<count;i++)
                {
                    this.bookCons.Add(bookConfig);
                }
            }
        }
        this.parentCons = new ExtendList<ComboConfig>();
        this.parentExtraBookCount = new Dictionary<ComboConfig, Dictionary<int, int>>();
    }

    /// <summary>
    /// A parent is another combo with more distinct books that contains every book of this one with
    /// at least the same count.
    /// </summary>
    public void updateParent(List<ComboConfig> configs)
    {
        foreach(var comboConfig in configs)
        {
            if(comboConfig != this)
            {
                // Strictly more distinct books are required, so a combo with the same book set but
                // higher counts is not a parent.
                if(this.bookConfigs.Count < comboConfig.bookConfigs.Count)
                {
                    bool isParent = true;
                    foreach(var bookConfig in this.bookConfigs)
                    {
                        int count = 0;
                        if(!comboConfig.bookConfigs.TryGetValue(bookConfig.Key, out count))
                        {
                            isParent = false;
                            break;
                        }
                        else
                        {
                            if(bookConfig.Value > count)
                            {
                                isParent = false;
                                break;
                            }
                        }
                    }
                    if(isParent)
                    {
                        this.parentCons.Add(comboConfig);
                        // Stores, per book id, what the parent needs beyond this combo: this {A:1,
                        // B:1} and parent {A:2, B:1, C:1} give {A:1, B:0, C:1}.
                        Dictionary<int, int> bookExtraCount = new Dictionary<int, int>();
                        foreach(var bookConfigItem in comboConfig.bookConfigs)
                        {
                            bookExtraCount[bookConfigItem.Key.id] = bookConfigItem.Value;
                        }
                        foreach(var bookConfigItem in this.bookConfigs)
                        {
                            bookExtraCount[bookConfigItem.Key.id] = bookExtraCount[bookConfigItem.Key.id] - bookConfigItem.Value;
                        }
                        this.parentExtraBookCount[comboConfig] = bookExtraCount;
                    }
                }
            }
        }
        if(this.parentCons.Count > 0)
        {
            // Parents are ordered by total book copies, largest first.
            this.parentCons.Sort((x, y) => {
                return x.bookCons.Count.CompareTo(y.bookCons.Count) * -1;
            });
            UnityEngine.Debug.Log("comboConfig.updateParent.current:" + this.id);
            foreach(var item in parentCons.ToArray)
            {
                UnityEngine.Debug.Log("comboConfig.updateParent.parent:" + item.id);
            }
        }
    }
}

public class ComboConfigRoot 
{
    public Dictionary<int, ComboConfig> comboConfigs { get; private set; }
    public List<ComboConfig> comboList { get; private set; }
    public ComboConfigRoot()
    { }
    public ComboConfigRoot(Dictionary<string, object> config)
    {
        this.comboConfigs = DictionaryConvert.objectDictValueByDict<ComboConfig>(config, "config");

        this.comboList = DictionaryConvert.getValuesList(this.comboConfigs);
        // Every combo is checked against the full list, so updateParent runs once per combo after
        // all combos are built.
        foreach(ComboConfig item in this.comboList)
        {
            item.updateParent(this.comboList);
        }
        
    }

    public ComboConfig getComboConfig(int id)
    {
        return DictionaryConvert.objectValue<int, ComboConfig>(this.comboConfigs, id, null);
    }
}
