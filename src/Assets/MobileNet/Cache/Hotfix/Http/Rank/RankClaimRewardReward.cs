/*
 * Posts a claim for the leaderboard reward of one period. Because isQuery is false, the body holds
 * only "baseInfo" and "data": {"period": n}, and the reply carries only the common status and
 * message.
 */
using BestHTTP;
using System.Collections.Generic;

public class RankClaimRewardObject : HttpObject<RankClaimRewardResultObject>
{
    public override string url
    {
        get
        {
            return headUrl + "leaderboard/bonus/ack";
        }
    }

    public override string tag
    {
        get
        {
            return RankHttp.ClaimReward;
        }
    }
    public override bool isQuery
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Call after initialize(), which creates postDatas. The period is added to the body and the
    /// request is sent at once.
    /// </summary>
    public void request(int period)
    {
        Dictionary<string, object> dataDic = new Dictionary<string, object>();
        dataDic["period"] = period;
        postDatas["data"] = dataDic;
        post();
    }
}


public class RankClaimRewardResultObject : HttpResultObject
{
}
