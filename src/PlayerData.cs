/*
 * Holds a player's level, avatar and nickname, loaded from a dictionary with defaults of 1 and
 * DafaultNickName, and written back out into one reused dictionary.
 */
using System.Collections.Generic;

public class PlayerData
{
	public const string DafaultNickName = "练武奇才";	
	
	public int avatar { get; protected set; }
	public string nickName { get; protected set; }
	public int userLevel { get; protected set; }

	protected Dictionary<string, object> cachedData;
	
	public PlayerData()
	{
		cachedData = new Dictionary<string, object>();
	}

	public virtual void reloadData(Dictionary<string, object> data)
	{
		userLevel = data.intValue("level");
		avatar = data.intValue("avatar", 1);
		nickName = data.stringValue("nickName",  DafaultNickName);
	}

	/// <summary>
	/// Returns the same cachedData instance on every call, so a caller that keeps it sees later
	/// writes.
	/// </summary>
	public virtual Dictionary<string, object> toDictionary()
	{	
		cachedData["level"] = userLevel;
		cachedData["avatar"] = avatar;
		cachedData["nickName"] = nickName;
		
		return cachedData;
	}
}
