/*
 * Posts the player's leaderboard result: avatar id, display name, start level, level, level time
 * and registration time. These come from UserBaseDataHandler and the method arguments. Because
 * isQuery is false, the body holds only "baseInfo" and "data".
 */
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;

public class RankUploadDataObject : HttpObject<RankUploadDataResultObject>
{
    public override string url
    {
        get
        {
            return headUrl + "leaderboard/report";
        }
    }

    public override string tag
    {
        get
        {
            return RankHttp.UploadData;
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
    /// Call after initialize(). The record is wrapped in a one-element list under "data", and the
    /// avatar is converted to an int with 0 as the fallback.
    /// </summary>
    public void request(int levelStart, int level, int levelTime)
    {
        Debug.Log(tag+",level:"+level+ ", levelTime:" + levelTime);
        List<object> dataList = new List<object>();

        Dictionary<string, object> dataDic = new Dictionary<string, object>();
        dataDic["user_avatar_id"] = ObjectConvert.toInt(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.avatar, 0);
        dataDic["user_name"]  = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.showName;
        dataDic["level_start"] = levelStart;
        dataDic["level"] = level;
        dataDic["level_time"] = levelTime;
        dataDic["reg_time"] = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.registerTime;
        dataList.Add(dataDic);

        postDatas["data"] = dataList;

        post();
    }
}



public class RankUploadDataResultObject : HttpResultObject
{
}
