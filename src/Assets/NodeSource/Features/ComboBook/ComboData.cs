/*
 * Per-combo progress: status moves from Lock to Unlock when a high enough chapter is reached, and
 * from Unlock to Get when the combo is collected. isNew marks a freshly collected combo until
 * setUnNew clears it. Data comes either from the config with defaults or from saved values, and
 * isNew is saved under the "hasRedPoint" key. getLevelString fills the combo's localized upgrade
 * tip with values from its config and the hero's stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboStatus {
    public const int Lock                   = 0;
    public const int Unlock                 = 1;
    public const int Get                    = 2;
}
public class ComboData : UnitSimpleData<ComboConfig>
{
    public int id { get; private set; }
    public int status { get; private set; }
    public bool isNew { get; private set; }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        this.id = this.config.id;
        this.status = ComboStatus.Lock;
        this.isNew = false;
    }
    protected override void reloadDataByData(Dictionary<string, object> parameters) {
        base.reloadDataByData(parameters);
        this.id = DictionaryConvert.intValue(parameters, "id", 0);
        this.status = DictionaryConvert.intValue(parameters, "status", 0);
        this.isNew = DictionaryConvert.boolValue(parameters, "hasRedPoint", false);
    }

    /// <summary>
    /// Only a locked combo changes, and only when chapterId is at least the config's unlock
    /// chapter; a repeat call or a lower chapter does nothing.
    /// </summary>
    public void unlockByChapterId(int chapterId)
    {
        if(this.status != ComboStatus.Lock)
        {
            return;
        }
        if(chapterId < this.config.unlock.chapterId)
        {
            return;
        }
        this.status = ComboStatus.Unlock;
    }

    /// <summary>
    /// Collecting works only from Unlock, so a locked or already collected combo is left as it is.
    /// </summary>
    public void get () {
        if (this.status == ComboStatus.Unlock)
        {
            this.isNew = true;
            this.status = ComboStatus.Get;
        }
    }

    public void setUnNew () {
        this.isNew = false;
    }

    public override Dictionary<string, object> toCacheData()
    {
        this.cacheData["id"]     = this.id;
        this.cacheData["status"] = this.status;
        this.cacheData["hasRedPoint"] = this.isNew;
        return base.toCacheData();
    }

    public string getLevelString(HeroData heroData)
    {
        // The level value at index 0 feeds the tips for ids 1 to 4. Ids 1 and 2 show it as a
        // floored percent, so 0.125 gives 12.
        double value1 = this.config.getLevelValue(0);
        string temp = Common.LocalizedStringForKey(this.config.objectConfig.upgradeTips);
        if(this.config.id == 1)
        {
            return string.Format(temp, Mathd.Floor(value1*100));
        }
        else if(this.config.id == 2)
            {
            return string.Format(temp, Mathd.Floor(value1*100));
        }
        else if(this.config.id == 3)
        {
            // Ids 3 and 4 pass three format arguments: cooldown, a fixed 9, and the rounded value
            // times the hero's base attack.
            return string.Format(temp, this.config.cooldown, 9, ObjectConvert.toMPLString(Mathd.Round(value1*heroData.baseAttack)));
        }
        else if(this.config.id == 4)
        {
            return string.Format(temp, this.config.cooldown, 9, ObjectConvert.toMPLString(Mathd.Round(value1*heroData.baseAttack)));
        }
        else if(this.config.id == 5)
        {
            return string.Format(temp, Mathd.Round(this.config.minAttackRate), Mathd.Round(this.config.maxAttackRate));
        }
        else if(this.config.id == 6)
        {
            return string.Format(temp, Mathd.Round(this.config.attackRate * 100));
        }
        else if(this.config.id == 7)
        {
            return string.Format(temp, ObjectConvert.toMPLString(Mathd.Round(this.config.attackRate * heroData.baseAttack)));
        }
        else if (this.config.id == 8)
        {
            // Id 8 scales attackRate by the hero's attack rather than by baseAttack.
            return string.Format(temp, Mathd.Round(this.config.shoot.effectTime), ObjectConvert.toMPLString(Mathd.Round(this.config.attackRate * heroData.attack)));
        }
        else if (this.config.id == 9)
        {
            return string.Format(temp, Mathd.Round(this.config.attackRate * 100), this.config.interval, ObjectConvert.toMPLString(Mathd.Round(this.config.shoot.attackRate * heroData.baseAttack)));
        }
        // Any other id returns the localized template unformatted.
        return temp;
    }
}
