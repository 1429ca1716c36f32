/*---------------------------------------------
 * Abstract:		玩家基础数据
 *---------------------------------------------*/
using System.Collections.Generic;

public class PlayerBaseData : IReloadData
{
	public const string DefaultAvatarId = "1";
	public const int PlayOutDatedInterval = 180;
	
	public string userId { get; protected set; }
	private string _userName;
	/// <summary>
	/// For the local player the name comes from UserBaseDataHandler instead of the stored field, so
	/// a stored userName is not shown for that player.
	/// </summary>
	public string userName
	{
		get
		{
			if (isMySelf)
			{
				return UserBaseDataHandler.Instance.GetUserDataString("userName");
			}
			return _userName;
		}
		protected set { _userName = value; }
	}

	public string avatar { get; protected set; }

	public int lastLoginTime { get; protected set; }
	
	public bool notCheckMySelf = false;
	/// <summary>
	/// notCheckMySelf forces false; otherwise this compares userId with the handler's
	/// GameBaseUserData, which therefore has to be available.
	/// </summary>
	public bool isMySelf
	{
		get
		{
			if (notCheckMySelf)
			{
				return false;
			}
			return userId == UserBaseDataHandler.Instance.GameBaseUserData.userId;
		}
	}

	public int updateTime { get; protected set; }

	/// <summary>
	/// Stale once NTPManger time reaches updateTime plus 180; an updateTime of 1000 is outdated
	/// from 1180 on.
	/// </summary>
	public bool outdated
	{
		get { return updateTime + PlayOutDatedInterval <= NTPManger.Instance.time; }
	}
	
	public Dictionary<string, object> Data { get { return _data; } }

	protected Dictionary<string, object> _data = new Dictionary<string, object>();
	
	/// <summary>
	/// Merges into _data so keys missing from this update keep their earlier values, then reads the
	/// fields from the merged dictionary.
	/// </summary>
	public virtual void ReloadData(Dictionary<string, object> data)
	{
		if (data.isEmpty())
		{
			return;
		}
		
		_data.addEntriesFromDictionary(data);

		userId = _data.stringValue("userId");

		userName = _data.stringValue("userName");

		// Prefers "avatar" when that key exists, otherwise "userAvatar", and falls back to
		// DefaultAvatarId.
		if (_data.ContainsKey("avatar"))
		{
			avatar = _data.stringValue("avatar", DefaultAvatarId);
		}
		else
		{
			avatar = _data.stringValue("userAvatar", DefaultAvatarId);
		}

		lastLoginTime = _data.intValue("lastLoginTime");
	}
}
