/*
 * Holds one period's rank rewards and their claim state. addRewards replaces the bonus totals when
 * a new period arrives, claimRewards marks them claimed and sets needUpload, and upload clears
 * that flag. continueRequest is a separate flag switched by startContinueRequest and
 * stopContinueRequest. All fields persist through toCacheData and reloadDataByData.
 */
using System.Collections.Generic;

public class RankGetRewardData : UnitSimpleData<RankConfigRoot>
{
    Dictionary<string, int> _bonus;
    public Dictionary<string, int> bonus { get { return _bonus; } }
    public int period { get; private set; }
    public bool claimed { get; private set; }
    public bool needUpload { get; private set; }
    public bool continueRequest { get; private set; }

    /// <summary>
    /// A claim is pending only for bonuses that are unclaimed and not empty.
    /// </summary>
    public bool needClaim { get { return !claimed && _bonus.Count > 0; } }

    public override void initialize()
    {
        base.initialize();

        _bonus = new Dictionary<string, int>();
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        Dictionary<string, object> bonusDic = DictionaryConvert.dictionaryValue(parameters, "bonus");
        // Saved bonuses are merged into _bonus by key with values converted to int; a missing
        // dictionary leaves _bonus unchanged.
        if(bonusDic != null)
        {
            foreach(var kvp in bonusDic)
            {
                _bonus[kvp.Key] = ObjectConvert.toInt(kvp.Value);
            }
        }

        period = DictionaryConvert.intValue(parameters, "period", IC.NotFound);
        claimed = DictionaryConvert.boolValue(parameters, "claimed");
        needUpload = DictionaryConvert.boolValue(parameters, "needUpload");
        continueRequest = DictionaryConvert.boolValue(parameters, "continueRequest");
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["period"] = period;
        cacheData["claimed"] = claimed;
        cacheData["needUpload"] = needUpload;
        cacheData["bonus"] = _bonus;
        cacheData["continueRequest"] = continueRequest;

        return base.toCacheData();
    }

    public void startContinueRequest()
    {
        continueRequest = true;
    }
    public void stopContinueRequest()
    {
        continueRequest = false;
    }

    public void addRewards(List<RankRewardBounsObject> bonus,int period)
    {
        if (period == this.period) //同 period 不做累加
            return;

        // An empty list keeps the previous period, bonuses and claim state.
        if (bonus.Count == 0)
            return;

        this.period = period;
        claimed = false;
        needUpload = false;

        // Old totals are cleared, so entries that share an itemId sum within this call only:
        // counts 3 and 4 for one id give 7.
        _bonus.Clear();
        foreach (RankRewardBounsObject item in bonus)
        {
            int prev = DictionaryConvert.objectValue<string, int>(_bonus, item.itemId);
            _bonus[item.itemId] = prev + item.count;
        }
    }

    /// <summary>
    /// Sets needUpload alongside claimed; upload clears it again once the claim has been sent.
    /// </summary>
    public void claimRewards()
    {
        claimed = true;
        needUpload = true;
    }

    public void upload()
    {
        needUpload = false;
    }
}
