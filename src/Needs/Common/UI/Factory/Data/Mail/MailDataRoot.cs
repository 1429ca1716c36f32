/*
 * Keeps mail rewards in two dictionaries keyed by reward id: live MailRewardData objects and their
 * cache dictionaries. Entries come from saved data on reload or from MailGetResultMailObject
 * instances through addRewardData. removeRewardData drops an entry from both dictionaries.
 * toCacheData saves the cache dictionaries under "rewardData".
 */
using System.Collections.Generic;
using UnityEngine;

public class MailDataRoot : UnitSimpleData<MailConfigRoot>
{
	public Dictionary<int, MailRewardData> rewardDatas { get; private set; }
	public Dictionary<int, object> rewardObjects { get; private set; }

	public override void initialize ()
	{
		base.initialize ();
		this.rewardDatas = new Dictionary<int, MailRewardData> ();
		this.rewardObjects = new Dictionary<int, object> ();
	}

	protected override void reloadDataByConfig ()
	{
		base.reloadDataByConfig ();
	}

	protected override void reloadDataByData (Dictionary<string, object> parameters)
	{
		base.reloadDataByData (parameters);
		Dictionary<string, object> rewardData = DictionaryConvert.dictionaryValue (parameters, "rewardData");
		if (rewardData != null) {
			// Only the values are read. The id comes from each entry, and a later entry with the
			// same id replaces an earlier one.
			foreach (KeyValuePair<string, object> keyValuePair in rewardData) {
				MailRewardData mailRewardData = new MailRewardData ();
				mailRewardData.reloadByData (ObjectConvert.toDictionary (keyValuePair.Value), this.config);
				this.rewardDatas [mailRewardData.id] = mailRewardData;
				this.rewardObjects [mailRewardData.id] = mailRewardData.toCacheData ();
			}
		}
	}

	public void addRewardData (MailGetResultMailObject obj)
	{
		// A mail that is already held is ignored, so adding it again keeps its current status
		// instead of resetting it to Prepare.
		if (this.rewardDatas.ContainsKey (obj.id)) {
			return;
		}
		MailRewardData mailRewardData = new MailRewardData ();
		mailRewardData.reloadDataByMailObject (obj);
		this.rewardDatas [mailRewardData.id] = mailRewardData;
		this.rewardObjects [mailRewardData.id] = mailRewardData.toCacheData ();
	}

	public void removeRewardData (MailRewardData data)
	{
		if (!this.rewardDatas.ContainsKey (data.id)) {
			return;
		}
		this.rewardDatas.Remove (data.id);
		this.rewardObjects.Remove (data.id);
	}

	public override Dictionary<string, object> toCacheData ()
	{
		this.cacheData ["rewardData"] = this.rewardObjects;
		return base.toCacheData ();
	}

}
