/*
 * Describes one mail reward. MailRewardStatus lists its states, and MailRewardData stores the id,
 * title, content, status and item bonus counts. It is filled either from saved data, where a
 * missing status becomes None, or from a mail object, which sets the status to Prepare.
 * toCacheData writes the same five fields back under the keys that the saved-data loader reads.
 */
using System.Collections.Generic;

public class MailRewardStatus
{
	public const int None = 0;
	public const int Prepare = 1;
	public const int Claim = 2;
	public const int Upload = 3;
}

public class MailRewardData : UnitSimpleData<MailConfigRoot>
{
	public int id { get; private set; }
	public string title { get; private set; }
	public string content { get; private set; }
	public int status = 0;
	public Dictionary<string,int> bonus { get; private set; }

	public override void initialize ()
	{
		base.initialize ();
		this.bonus = new Dictionary<string, int> ();
	}

	protected override void reloadDataByData (Dictionary<string, object> parameters)
	{
		base.reloadDataByData (parameters);
		this.id = DictionaryConvert.intValue (parameters, "id", 0);
		this.title = DictionaryConvert.stringValue (parameters, "title", null);
		this.content = DictionaryConvert.stringValue (parameters, "content", null);
		this.status = DictionaryConvert.intValue (parameters, "status", MailRewardStatus.None);
		Dictionary<string,object> bonus = DictionaryConvert.dictionaryValue (parameters, "bonus");
		if (bonus != null) {
			foreach (KeyValuePair<string,object> keyValuePair in bonus) {
				this.bonus [keyValuePair.Key] = ObjectConvert.toInt(keyValuePair.Value);
			}
		}
	}

	public void reloadDataByMailObject (MailGetResultMailObject mailObject)
	{
		this.id = mailObject.id;
		this.title = mailObject.title;
		this.content = mailObject.content;
		this.status = MailRewardStatus.Prepare;
		// Counts for repeated item ids are summed: bonuses of 5 and 3 for one item store 8. The
		// dictionary is not cleared first, so calling this twice on one object adds the counts
		// again.
		foreach (RankRewardBounsObject rewardBouns in mailObject.bonus) {
			int countValue = DictionaryConvert.objectValue (this.bonus, rewardBouns.itemId,0);
			this.bonus [rewardBouns.itemId] = countValue + rewardBouns.count;
		}
	}

	public override Dictionary<string, object> toCacheData ()
	{
		this.cacheData ["id"] = this.id;
		this.cacheData ["title"] = this.title;
		this.cacheData ["content"] = this.content;
		this.cacheData ["status"] = this.status;
		this.cacheData ["bonus"] = this.bonus;
		return base.toCacheData ();
	}
}
