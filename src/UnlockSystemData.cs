/*---------------------------------------------
 * Abstract:		system unlock config
 *---------------------------------------------*/
using System.Collections.Generic;

/// <summary>
/// Holds unlock flags; ReloadData merges a key-to-bool map and creates or updates one child per
/// key.
/// </summary>
public class UnlockSystemData
{
	private Dictionary<string, object> _data;
	public Dictionary<string, UnlockSystemData> _childSystems;

	public Dictionary<string, object> Data { get { return _data; } }

	public string System { get; set; }
	
	public bool IsUnlocked { get; private set; }

	/// <summary>
	/// Every key in the merged _data is applied again, not only the keys in data, and children are
	/// never removed. Children get a flag through toBool but no children of their own, so this is
	/// one level deep.
	/// </summary>
	public void ReloadData(Dictionary<string, object> data)
	{
		if (data.isEmpty())
		{
			return;
		}

		if (_data == null)
		{
			_data = new Dictionary<string, object>();
		}
		_data.addEntriesFromDictionary(data);
		
		if (_childSystems == null)
		{
			_childSystems = new Dictionary<string, UnlockSystemData>();
		}
		foreach (var item in _data)
		{
			var childData = GetChildSystem(item.Key);
			if (childData == null)
			{
				childData = new UnlockSystemData();
				childData.System = item.Key;
				_childSystems.Add(item.Key, childData);
			}
			childData.ReloadUnlocked(item.Value.toBool());;
		}
	}

	public UnlockSystemData GetChildSystem(string key)
	{
		return _childSystems.objectValue(key, null);
	}

	public void ReloadUnlocked(bool isUnlocked)
	{
		IsUnlocked = isUnlocked;
	}

	public object toObject(UnlockSystemType type)
	{
		// A parent returns the merged dictionary itself; any other type returns this node's
		// IsUnlocked flag.
		if (type == UnlockSystemType.Parent)
		{
			return Data;
		}
		return IsUnlocked;
	}
}
