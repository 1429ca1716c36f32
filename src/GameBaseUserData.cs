/*---------------------------------------------
 * Abstract:		拥有逻辑的玩家基础数据
 *---------------------------------------------*/
using System.Collections.Generic;

/// <summary>
/// Adds platform binding, display name, usage times and register time to the base player data, kept
/// in the shared _data dictionary.
/// </summary>
public class GameBaseUserData : PlayerBaseData, IReloadData
{
	public string env { get; private set; }
	
	public string platformId { get; private set; }
	public string platformIdKey { get; private set; }
	public string platformAvatarPath { get; private set; }

	public string country { get; private set; }

	public string showName { get; private set; }
	public bool modifiedShowName { get; private set; }
	
	public double usedTime { get; private set; }
	
	public double testUsedTime { get; private set; }
	
	/// <summary>
	/// 账号注册时间
	/// </summary>
	public int registerTime { get; private set; }

	/// <summary>
	/// True when neither platform field is null, so an empty string still counts as bound here,
	/// while the avatar path below needs both fields non-empty.
	/// </summary>
	public bool LoginedBindPlatform
	{
		get { return platformId != null && platformIdKey != null; }
	}
	
	/// <summary>
	/// Does not call base.ReloadData; it merges data into _data and re-reads every field from the
	/// merged dictionary, so keys absent from this update keep their earlier values.
	/// </summary>
	public override void ReloadData(Dictionary<string, object> data)
	{
		// An empty update leaves every field as it was.
		if (data.isEmpty())
		{
			return;
		}
		
		_data.addEntriesFromDictionary(data);
		
		userId = _data.stringValue("userId");
		userName = _data.stringValue("userName");
		
		// Falls back to the current CommonConfig.env text when no env key has been stored.
		env = _data.stringValue("env", CommonConfig.env.ToString());
		
		country = _data.stringValue("country");

		platformId = _data.stringValue("platformId");
		platformIdKey = _data.stringValue("platformIdKey");

		avatar = _data.stringValue("avatar", PlayerBaseData.DefaultAvatarId);
		
		showName = _data.stringValue("showName");
		modifiedShowName = _data.boolValue("modifiedShowName");
		
		usedTime = _data.doubleValue("usedTime");
		
		testUsedTime = _data.doubleValue(CommonConfig.StatTestUsedTimeKey);
		
		registerTime = _data.intValue("registerTime");

		// Cleared first so that a reload which drops either platform field also drops the avatar
		// path.
		platformAvatarPath = null;
		if (!string.IsNullOrEmpty(platformIdKey)
		    && !string.IsNullOrEmpty(platformId))
		{
			platformAvatarPath = Global.Instance.GetPlatformAvatarPath(platformIdKey, platformId);
		}
	}

	/// <summary>
	/// Formats the localized name template with a random number offset by 9999; modifiedShowName is
	/// left unchanged.
	/// </summary>
	public void initShowName()
	{
		showName = string.Format(Common.LocalizedStringForKey("练武奇才{0}"), IntConvert.toCCRandomIndex(999) + 9999);
	}

	/// <summary>
	/// Writes the same keys that ReloadData reads, except platformAvatarPath, which is derived
	/// again on reload, so the result can be passed back to ReloadData.
	/// </summary>
	public Dictionary<string, object> toCacheData()
	{
		var ret = new Dictionary<string, object>();
		ret.Add("userId", userId);
		ret.Add("userName", userName);
		ret.Add("env", env);
		ret.Add("country", country);
		
		ret.Add("platformId", platformId);
		ret.Add("platformIdKey", platformIdKey);
		
		ret.Add("showName", showName);
		ret.Add("modifiedShowName", modifiedShowName);

		ret.Add("avatar", avatar);

		ret.Add("usedTime", usedTime);
		
		ret.Add(CommonConfig.StatTestUsedTimeKey, testUsedTime);
		
		ret.Add("registerTime", registerTime);
		
		return ret;
	}
}
