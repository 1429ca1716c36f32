/*
 * Keeps per-table player data and config for singleton handlers, plays sounds from Spine event
 * strings, resolves localized strings, queues deferred popups, and drives game rules.
 * DataHandler<T> loads an optionally encrypted config file, then loads user data from PlayerPrefs,
 * seeding it from the config's "initData" when nothing usable is stored, and writes the whole
 * dictionary back on every change. PopupManager keeps popup and animation requests as bit flags
 * and works through them in a fixed priority order once the scene and top window allow it.
 * RuleManager attaches each Rule to one education node and forwards status changes, frame updates
 * and button touches to every rule.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class DataHandlerUtils
{
	/// <summary>
	/// Text put in front of table and config names by handlers that set the matching prefix flag;
	/// when it is empty, no handler changes its names.
	/// </summary>
	public static string ExtraPrefix = string.Empty;
}
/// <summary>
/// Base for one singleton handler per T: a subclass sets names and flags in OnInit, then callers
/// run LoadConfig before LoadUserData so that "initData" is there for seeding.
/// </summary>
public abstract class DataHandler<T> : IDataHandler, IConfigHandler where T : new()
{
	/// <summary>
	/// When true, the base OnLoadConfig skips JSON parsing and leaves parsing of the raw asset to
	/// the subclass.
	/// </summary>
	public bool isProtobuf;

	public bool hasTableExtraPrefix;

	public bool hasConfigExtraPrefix;

	protected string _configRelativeURL;

	protected string _tableName;

	protected Dictionary<string, object> _userData;

	protected Dictionary<string, object> _config;

	protected DataSaveType _dataSaveType = DataSaveType.PlayerPref;

	/// <summary>
	/// Each closed type DataHandler&lt;T&gt; has its own static field, so every handler type builds
	/// exactly one instance, and its constructor runs OnInit.
	/// </summary>
	private static T _instance = new T();

	public Dictionary<string, object> userData => _userData;

	public bool configLoaded { get; set; }

	public bool loadAsync { get; set; }

	public static T Instance => _instance;

	/// <summary>
	/// With the config prefix flag set and ExtraPrefix "vip_", a config "items.json" resolves to
	/// "vip_items.json".
	/// </summary>
	private string configRelativeURL
	{
		get
		{
			if (hasConfigExtraPrefix && DataHandlerUtils.ExtraPrefix.Length > 0)
			{
				return DataHandlerUtils.ExtraPrefix + _configRelativeURL;
			}
			return _configRelativeURL;
		}
	}

	/// <summary>
	/// This name is also the PlayerPrefs key, so a change to ExtraPrefix points a prefixed handler
	/// at a different stored record.
	/// </summary>
	public string tableName
	{
		get
		{
			if (hasTableExtraPrefix && DataHandlerUtils.ExtraPrefix.Length > 0)
			{
				return DataHandlerUtils.ExtraPrefix + _tableName;
			}
			return _tableName;
		}
	}

	public virtual bool supportEncrypt => true;

	protected DataHandler()
	{
		// Set before OnInit so a subclass can switch to synchronous loading there; field
		// initializers in the subclass have already run by this point.
		loadAsync = true;
		OnInit();
	}

	protected abstract void OnInit();

	/// <summary>
	/// Replaces stored data with a fresh dictionary seeded from "initData", or an empty one if
	/// there is none, and saves it at once; handlers with no table name are left alone.
	/// </summary>
	public virtual void DropDB()
	{
		if (tableName != null)
		{
			_userData = new Dictionary<string, object>();
			if (_config != null && _config.ContainsKey("initData"))
			{
				object objectValue = DictionaryConvert.objectValue(_config, "initData");
				Dictionary<string, object> userDictionary = ObjectConvert.toDictionary(_userData);
				Dictionary<string, object> initDictionary = ObjectConvert.toDictionary(objectValue);
				if (initDictionary != null && initDictionary.Count > 0)
				{
					DictionaryConvert.addEntriesFromDictionary(userDictionary, initDictionary);
				}
			}
			SaveUserData();
		}
	}

	public virtual void ChangeLanguage()
	{
	}

	public void LoadConfig()
	{
		Debug.Log("init " + typeof(T));
		// Stays false until OnLoadConfig runs, which for an asynchronous load happens later in the
		// FileUtils callback.
		configLoaded = false;
		LoadConfig(configRelativeURL);
	}

	protected void LoadConfig(string configRelativeURL)
	{
		// With no URL the handler still counts as loaded, but with no config.
		if (configRelativeURL == null)
		{
			OnLoadConfig(null);
			return;
		}
		if (loadAsync)
		{
			SingletonData<FileUtils>.Instance.LoadFromFileAsync(configRelativeURL, delegate(TextAsset obj)
			{
				if (obj == null || obj.text == null)
				{
					OnLoadConfig(null);
				}
				else
				{
					OnLoadConfig(obj);
				}
			});
			return;
		}
		TextAsset textAsset = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(configRelativeURL);
		if (textAsset == null || textAsset.text == null)
		{
			OnLoadConfig(null);
		}
		else
		{
			OnLoadConfig(textAsset);
		}
	}

	/// <summary>
	/// A null asset still marks the config loaded, and any earlier _config is kept; the text is
	/// decrypted with XXTEA and then parsed as one JSON object.
	/// </summary>
	protected virtual void OnLoadConfig(TextAsset textAsset)
	{
		configLoaded = true;
		if (!isProtobuf && textAsset != null)
		{
			Debug.Log("textAsset.text:" + textAsset.text);
			_config = JsonParse.DeserializeObject<Dictionary<string, object>>(GameLib.XXTEA.Decrypt(textAsset.text, "XXTEA_KEY_PLACEHOLDER"));
		}
	}

	/// <summary>
	/// On return _userData is never null: it holds the stored data, or the "initData" entries when
	/// nothing is stored or the stored text fails to decrypt or parse, and that seeded data is
	/// saved right away, replacing what was stored.
	/// </summary>
	public virtual void LoadUserData()
	{
		_userData = new Dictionary<string, object>();
		string currentTableName = tableName;
		if (currentTableName != null)
		{
			_userData = GetUserDataByDeserialize(currentTableName);
			if (_userData == null)
			{
				_userData = new Dictionary<string, object>();
				if (_config != null && _config.ContainsKey("initData"))
				{
					object objectValue = DictionaryConvert.objectValue(_config, "initData");
					Dictionary<string, object> userDictionary = ObjectConvert.toDictionary(_userData);
					Dictionary<string, object> initDictionary = ObjectConvert.toDictionary(objectValue);
					if (initDictionary != null && initDictionary.Count > 0)
					{
						DictionaryConvert.addEntriesFromDictionary(userDictionary, initDictionary);
					}
				}
				SaveUserData();
			}
		}
		object value;
		// A "main" entry that is not a dictionary is replaced by an empty one, so later code can
		// read it as a dictionary.
		if (_userData.TryGetValue("main", out value) && ObjectConvert.toDictionary(value) == null)
		{
			_userData["main"] = new Dictionary<string, object>();
		}
		OnLoadUserData();
	}

	protected virtual void OnLoadUserData()
	{
	}

	public void ReloadUserData()
	{
		// Subclasses clear their derived caches first, so OnLoadUserData rebuilds them from the
		// reloaded data.
		CleanCacheData();
		LoadUserData();
	}

	public string GetUserDataString(string key)
	{
		object userData = GetUserData(key);
		if (userData == null)
		{
			return null;
		}
		return userData.ToString();
	}

	public object GetUserData(string key)
	{
		Dictionary<string, object> dictionary = ObjectConvert.toDictionary(_userData);
		if (dictionary == null)
		{
			return null;
		}
		object value;
		if (!dictionary.TryGetValue(key, out value))
		{
			return null;
		}
		return value;
	}

	/// <summary>
	/// Pass saveData false to batch several changes and save once; when there is no table name
	/// nothing is stored.
	/// </summary>
	public void SetUserData(string key, object value, bool saveData = true)
	{
		Dictionary<string, object> dictionary = ObjectConvert.toDictionary(_userData);
		if (dictionary != null && tableName != null)
		{
			dictionary[key] = value;
			if (saveData)
			{
				SaveUserData();
			}
		}
	}

	public void DelUserData(string key)
	{
		Dictionary<string, object> dictionary = ObjectConvert.toDictionary(_userData);
		if (dictionary != null && tableName != null && dictionary.ContainsKey(key))
		{
			dictionary.Remove(key);
			SaveUserData();
		}
	}

	public virtual void CleanCacheData()
	{
	}

	public virtual void RemoveDelegate()
	{
	}

	public virtual void SaveCacheData()
	{
		SaveUserData();
	}

	public virtual void SaveUserData()
	{
		SetUserDataBySerialize(tableName, _userData);
	}

	/// <summary>
	/// Returns null when the key is missing, when decryption leaves an empty string, when parsing
	/// throws, or when the save type is not PlayerPref.
	/// </summary>
	private Dictionary<string, object> GetUserDataByDeserialize(string tableName)
	{
		if (_dataSaveType == DataSaveType.PlayerPref)
		{
			if (!PlayerPrefs.HasKey(tableName))
			{
				return null;
			}
			string json = PlayerPrefs.GetString(tableName);
			Debug.Log("tableName " + tableName + " json: " + json);
			if (supportEncrypt)
			{
				json = GameLib.XXTEA.Decrypt(json, "XXTEA_KEY_PLACEHOLDER");
				Debug.Log("tableName " + tableName + " decrypt json: " + json);
			}
			if (json == null || json == string.Empty)
			{
				return null;
			}
			try
			{
				return JsonParse.DeserializeObject<Dictionary<string, object>>(json);
			}
			catch
			{
				Debug.LogError("tableName " + tableName + " json: " + json);
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Encrypts only when supportEncrypt is true, and GetUserDataByDeserialize uses the same check
	/// on read, so both sides agree on the format.
	/// </summary>
	private void SetUserDataBySerialize(string tableName, object userData)
	{
		if (_dataSaveType == DataSaveType.PlayerPref)
		{
			string json = JsonParse.SerializeObject(userData);
			Debug.Log("SetUserDataBySerialize.str:" + json);
			if (supportEncrypt)
			{
				json = GameLib.XXTEA.Encrypt(json, "XXTEA_KEY_PLACEHOLDER");
				Debug.Log("SetUserDataBySerialize.encrypt.str:" + json);
			}
			PlayerPrefs.SetString(tableName, json);
			// Each save flushes prefs at once, so callers that change several keys one by one pay
			// one flush per change.
			PlayerPrefsUtils.Save();
		}
	}

	public void ReloadUserDataByPrefix()
	{
		if (hasTableExtraPrefix)
		{
			ReloadUserData();
		}
	}

	public void ReloadConfigByPrefix()
	{
		if (hasConfigExtraPrefix)
		{
			// Loading synchronously means the new config is in place when this method returns; the
			// caller's async setting is put back afterwards.
			bool previousLoadAsync = loadAsync;
			loadAsync = false;
			LoadConfig();
			loadAsync = previousLoadAsync;
		}
	}

	public void ClearGameDataByPrefix()
	{
		if (hasConfigExtraPrefix)
		{
			// Overwrites the table's stored record with the serialized form of null rather than
			// deleting the key.
			SetUserDataBySerialize(tableName, null);
		}
	}

	/// <summary>
	/// Encrypts whatever string is stored under the table key and writes it back, so the stored
	/// value must still be plain text when this is called.
	/// </summary>
	public void EncryptData(bool encrypt)
	{
		if (!encrypt)
		{
			return;
		}
		if (!supportEncrypt)
		{
			Debug.Log("EncryptData.tableName:" + tableName + ", not support encrypt");
			return;
		}
		string plain = PlayerPrefs.GetString(tableName);
		if (plain == null || plain.Length == 0)
		{
			Debug.Log("EncryptData.tableName:" + tableName + ", no data");
			return;
		}
		string encrypted = GameLib.XXTEA.Encrypt(plain, "XXTEA_KEY_PLACEHOLDER");
		PlayerPrefs.SetString(tableName, encrypted);
		Debug.Log("EncryptData.tableName:" + tableName);
		Debug.Log("EncryptData.str:" + plain);
		Debug.Log("EncryptData.encryptStr:" + encrypted);
	}
}
/// <summary>
/// Static front for SoundManager, including the handler that turns Spine animation events into
/// sound and music commands.
/// </summary>
public sealed class GameSoundManager
{
	public static void startConfigAll()
	{
		SingletonData<SoundManager>.Instance.configAll();
	}

	public static AudioClip loadButtonSFX()
	{
		string fileName = SingletonData<SoundManager>.Instance.getFileName(CommonDefine.ButtonClickSFX);
		return SingletonData<FileUtils>.Instance.LoadFromFile<AudioClip>(fileName);
	}

	/// <summary>
	/// Events have the form category.action.name: "sound.play.hit" plays "hit", "sound.stop.hit"
	/// stops it, and "music.reduce" and "music.recover" lower and restore the music; any other
	/// category or action does nothing.
	/// </summary>
	public static void handlerSpineEvent(string eventName)
	{
		string[] parts = eventName.Split('.');
		List<string> list = new List<string>();
		foreach (string part in parts)
		{
			list.Add(part);
		}
		// String.Split always returns at least one element, so this guard never returns early.
		if (list.Count <= 0)
		{
			return;
		}
		string category = ListConvert.stringValue(list, 0);
		if (category == null)
		{
			return;
		}
		string action = ListConvert.stringValue(list, 1);
		string name = ListConvert.stringValue(list, 2);
		if (category == "sound")
		{
			if (action == null)
			{
				return;
			}
			if (action == "play")
			{
				playSFX(name);
			}
			else if (action == "stop")
			{
				stopSFX(name);
			}
		}
		else if (category == "music")
		{
			if (action == "reduce")
			{
				reduceMusicVolume();
			}
			else if (action == "recover")
			{
				recoverMusicVolume();
			}
		}
	}

	public static void playMusic(string audioId, float volume = 1f, float delay = 0f)
	{
		SoundManager.playMusic(audioId, volume, delay);
	}

	public static void playSFX(string sfxName, float volume = 1f)
	{
		Debug.Log("播放了音效 " + sfxName);
		// A null name is logged but not passed to the player.
		if (sfxName != null)
		{
			SoundManager.playSFX(sfxName, volume);
		}
	}

	public static void stopSFX(string sfxName)
	{
		SoundManager.stopSFX(sfxName);
	}

	public static void reduceMusicVolume()
	{
		// Lowers the music to 70% of the user's setting, for example 0.8 to 0.56; the stored
		// setting is unchanged, so recoverMusicVolume can return to it.
		setMusicVolume(SoundManager.getMusicVolumeSetting() * 0.7f);
	}

	public static void recoverMusicVolume()
	{
		setMusicVolume(SoundManager.getMusicVolumeSetting());
	}

	public static void setMusicVolume(float volume)
	{
		SoundManager.setMusicVolume(volume);
	}

	public static void stopMusic()
	{
		SoundManager.stopMusic();
	}

	public static void pauseMusic()
	{
		SoundManager.pauseMusic();
	}

	public static void resumeMusic()
	{
		SoundManager.resumeMusic();
	}

	/// <summary>
	/// Music is paused while an ad plays and resumed in stopAds, so the two calls must be paired.
	/// </summary>
	public static void playAds()
	{
		SoundManager.pauseMusic();
	}

	public static void stopAds()
	{
		SoundManager.resumeMusic();
	}
}
/// <summary>
/// Reads the language list from a protobuf asset and string tables from JSON files, loading the
/// strings for the current language on first lookup.
/// </summary>
public class LocalizableDataHandler : ConfigHandler<LocalizableDataHandler>
{
	public const string LocalizableKeyEnglish = "English";

	private LocalizableConfigRoot _localizableConfigRoot;

	public string TimeUnitWeek;

	public string TimeUnitWeeks;

	public string TimeUnitDay;

	public string TimeUnitDays;

	public string TimeUnitW;

	public string TimeUnitD;

	public string TimeUnitH;

	public string TimeUnitM;

	public string TimeUnitS;

	private Dictionary<string, object> _localizableData;

	private Dictionary<string, object> _currencySymbolData;

	private bool _lazyInit;

	private List<LocalizableConfig> _list = new List<LocalizableConfig>();

	/// <summary>
	/// isProtobuf keeps the base class from parsing the binary asset as JSON text.
	/// </summary>
	protected override void OnInit()
	{
		_lazyInit = false;
		isProtobuf = true;
		_configRelativeURL = "localizable.bytes";
		_currencySymbolData = new Dictionary<string, object>();
	}

	/// <summary>
	/// Always synchronous and with no decryption: the asset text is parsed straight as JSON into A,
	/// and a missing file gives null.
	/// </summary>
	protected A LoadConfig<A>(string configRelativeURL) where A : class
	{
		if (configRelativeURL == null)
		{
			return null;
		}
		TextAsset textAsset = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(configRelativeURL);
		if (textAsset == null || textAsset.text == null)
		{
			return null;
		}
		return JsonParse.DeserializeObject<A>(textAsset.text);
	}

	protected override void OnLoadConfig(TextAsset textAsset)
	{
		base.OnLoadConfig(textAsset);
		// The raw bytes are parsed as protobuf, which needs a non-null asset.
		_localizableConfigRoot = LocalizableConfigRoot.Parser.ParseFrom(textAsset.bytes);
		// Clearing this flag makes the next string lookup reload the tables for the current
		// language.
		_lazyInit = false;
		_list.Clear();
		// Only entries with ShowView set go into the picker list, sorted by ascending Order.
		foreach (LocalizableConfig item in _localizableConfigRoot.Config)
		{
			if (item.ShowView)
			{
				_list.Add(item);
			}
		}
		_list.Sort((LocalizableConfig x, LocalizableConfig y) => x.Order.CompareTo(y.Order));
	}

	public void LazyInit()
	{
		if (!_lazyInit)
		{
			Instance.ReloadCurrentLocalizable();
			_lazyInit = true;
		}
	}

	public string GetCurrencySymbol(string code)
	{
		return DictionaryConvert.stringValue(_currencySymbolData, code, null);
	}

	/// <summary>
	/// Compares against each entry's FileName, visible or not, and falls back to "English" when
	/// nothing matches.
	/// </summary>
	public string GetLanguageTitle(string language)
	{
		foreach (LocalizableConfig item in _localizableConfigRoot.Config)
		{
			if (language == item.FileName)
			{
				return item.Title;
			}
		}
		return "English";
	}

	public List<LocalizableConfig> GetLanguageList()
	{
		return _list;
	}

	public bool IsSelectLanguageStatus(string language)
	{
		return Common.GetCurrentLanguage() == language;
	}

	/// <summary>
	/// Loads the current language's XML into FairyGUI's string source, then refreshes the cached
	/// time unit labels from the localized strings.
	/// </summary>
	public void ReloadFairyLocalizable()
	{
		string localizedFileNameWithXML = Common.GetLocalizedFileNameWithXML(Common.GetCurrentLanguage());
		FairyGUI.UIPackage.SetStringsSource(new FairyGUI.Utils.XML(SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(localizedFileNameWithXML).text));
		TimeUnitWeek = Common.LocalizedStringForKey("WEEK");
		TimeUnitWeeks = Common.LocalizedStringForKey("WEEKS");
		TimeUnitDay = Common.LocalizedStringForKey("DAY");
		TimeUnitDays = Common.LocalizedStringForKey("DAYS");
		TimeUnitW = Common.LocalizedStringForKey("W");
		TimeUnitD = Common.LocalizedStringForKey("D");
		TimeUnitH = Common.LocalizedStringForKey("H");
		TimeUnitM = Common.LocalizedStringForKey("M");
		TimeUnitS = Common.LocalizedStringForKey("S");
	}

	public void ReloadCurrentLocalizable()
	{
		string currentLocalizedFileName = Common.GetCurrentLocalizedFileName();
		_localizableData = LoadConfig<Dictionary<string, object>>(currentLocalizedFileName);
		_currencySymbolData = LoadConfig<Dictionary<string, object>>("CurrencySymbol.json");
	}

	/// <summary>
	/// A null key gives an empty string, and a key with no translation comes back unchanged.
	/// </summary>
	public string LocalizedStringForKey(string key, bool toUpper = true)
	{
		LazyInit();
		if (key == null)
		{
			return string.Empty;
		}
		return DictionaryConvert.stringValue(_localizableData, key, key);
	}
}
/// <summary>
/// Format templates for localization keys; NormalProcessErrorCode builds the same
/// "ServerErrorKey{n}" shape inline.
/// </summary>
public class LocalizableDefineKey
{
	public const string ServerErrorKey = "ServerErrorKey{0}";

	public const string LoadingTipsKey = "loadingtips{0}";

	public const string VIPTipsKey = "vip{0}buyraidtimestips";

	public const string TradeCongratDescKey = "TradeCongratDesc{0}";

	public const string LocalNotificationContentLogin = "LocalNotificationContentLogin{0}";

	public const string LocalNotificationContentEvent = "LocalNotificationContentEvent{0}{1}";

	public const string LocalNotificationContentTurntable = "It’s time to try your lucky spin!";
}
public class PopupNotification
{
	public const string OptionUpdate = "OptionUpdate";
}
/// <summary>
/// Holds the parts of an incoming URL that arrive already split into a JSON object.
/// </summary>
public class URLSchemeDecoder
{
	public string scheme;

	public string host;

	public string query;

	public string path;

	public Dictionary<string, string> parameters;

	public void reload(Dictionary<string, object> data)
	{
		scheme = DictionaryConvert.stringValue(data, "scheme");
		host = DictionaryConvert.stringValue(data, "host");
		query = DictionaryConvert.stringValue(data, "query");
		string rawPath = DictionaryConvert.stringValue(data, "path");
		// The first character of the path is dropped, so "/shop" becomes "shop"; an empty or
		// missing path becomes an empty string.
		if (!string.IsNullOrEmpty(rawPath) && rawPath.Length > 0)
		{
			path = rawPath.Substring(1);
		}
		else
		{
			path = string.Empty;
		}
		parameters = new Dictionary<string, string>();
		// A query "a=1&b=2" becomes parameters {a: "1", b: "2"}.
		if (!string.IsNullOrEmpty(query))
		{
			string[] pairs = query.Split('&');
			if (pairs == null)
			{
				return;
			}
			foreach (string pair in pairs)
			{
				string[] keyValue = pair.Split('=');
				parameters.Add(keyValue[0], keyValue[1]);
			}
		}
	}
}
/// <summary>
/// Queues deferred popups as bit flags and offers helpers that show, find, hide and cull windows
/// under GRoot.
/// </summary>
internal sealed class PopupManager : SingletonData<PopupManager>
{
	public List<ObjectKeyCount> InsertKeyCountList = new List<ObjectKeyCount>();

	private int _notificationId;

	private PopupNodeOption _popOption;

	private AnimationOption _aniOption;

	private URLSchemeDecoder _urlSchemeDecoder;

	protected override void OnInit()
	{
		_popOption = PopupNodeOption.None;
		_aniOption = AnimationOption.None;
		_notificationId = 0;
		_urlSchemeDecoder = new URLSchemeDecoder();
	}

	public void clearOption()
	{
		_popOption = PopupNodeOption.None;
		_aniOption = AnimationOption.None;
	}

	private void BackHomeNotification(bool closePopupTriggerGuide = true)
	{
		if (closePopupTriggerGuide)
		{
			GameLib.NotificationCenter.NotificationCenter.Default.Post("BackHomeGuideCheckNotification");
		}
	}

	public void CheckPopupOption(bool initGame = true)
	{
	}

	/// <summary>
	/// Ids of zero or less are ignored and leave any earlier id and flag in place.
	/// </summary>
	public void AddNotificationId(int notificationId)
	{
		if (notificationId > 0)
		{
			_notificationId = notificationId;
			AddPopupOption(PopupNodeOption.NotificationLink);
		}
	}

	/// <summary>
	/// Clears its flag and returns false, so TriggerPopupOption goes on to the next check.
	/// </summary>
	private bool GotoNotificationLink()
	{
		RemovePopupOption(PopupNodeOption.NotificationLink);
		return false;
	}

	/// <summary>
	/// The parameter must be a JSON object; once it parses, the decoder is refilled and a URL
	/// scheme popup is queued.
	/// </summary>
	public void AddURLScheme(string param)
	{
		if (!string.IsNullOrEmpty(param))
		{
			Dictionary<string, object> dictionary = JsonParse.DeserializeObject<Dictionary<string, object>>(param);
			if (dictionary != null)
			{
				_urlSchemeDecoder.reload(dictionary);
				AddPopupOption(PopupNodeOption.URLScheme);
			}
		}
	}

	private bool GotoURLScheme()
	{
		RemovePopupOption(PopupNodeOption.URLScheme);
		return false;
	}

	/// <summary>
	/// Acts only in the scene at build index 2 and only when no window is open or the top one is
	/// the education window; it then works through URL scheme, notification link, purchase, rate
	/// and rank reward requests in that order.
	/// </summary>
	public void TriggerPopupOption(bool closePopupTriggerGuide = true)
	{
		if (SceneManager.GetActiveScene().buildIndex != 2)
		{
			return;
		}
		Window topWindow = GRoot.inst.GetTopWindow();
		if (topWindow != null && !(topWindow is GameEducationWindow))
		{
			return;
		}
		if (HadPopupOption(PopupNodeOption.URLScheme) && GotoURLScheme())
		{
			return;
		}
		if (HadPopupOption(PopupNodeOption.NotificationLink) && GotoNotificationLink())
		{
			return;
		}
		// The purchase flag is cleared even when there is nothing verified to show, and control
		// then falls through to the checks below.
		if (HadPopupOption(PopupNodeOption.IAPTransaction))
		{
			RemovePopupOption(PopupNodeOption.IAPTransaction);
			List<GamePurchasing.IAPData> verifiedIAPData = SingletonData<GamePurchasing.IAPManager>.Instance.GetVerifiedIAPData();
			if (verifiedIAPData != null && verifiedIAPData.Count != 0)
			{
				IAPTransactionWindow iapWindow = new IAPTransactionWindow();
				SingletonData<PopupManager>.Instance.ShowWindow(iapWindow);
				return;
			}
		}
		if (HadPopupOption(PopupNodeOption.RateShow))
		{
			RemovePopupOption(PopupNodeOption.RateShow);
			RateWindow rateWindow = new RateWindow();
			SingletonData<PopupManager>.Instance.ShowWindow(rateWindow);
		}
		else
		{
			// The rank reward stays queued during battle and blocks the back-home notification
			// until it is shown.
			if (HadPopupOption(PopupNodeOption.RankGetReward))
			{
				if (EducationUI.EducationNode.Instance.mainData.notInBattle)
				{
					RemovePopupOption(PopupNodeOption.RankGetReward);
					RankGetRewardWindow rankWindow = new RankGetRewardWindow();
					SingletonData<PopupManager>.Instance.ShowWindow(rankWindow);
				}
				return;
			}
			BackHomeNotification(closePopupTriggerGuide);
		}
	}

	public void CloseLoadingWindow()
	{
		SingletonData<PopupManager>.Instance.CheckPopupOption();
	}

	/// <summary>
	/// Options combine as bits: adding URLScheme and then RateShow sets both, and removing one
	/// leaves the other set.
	/// </summary>
	public void AddPopupOption(PopupNodeOption popOption)
	{
		_popOption |= popOption;
	}

	public void RemovePopupOption(PopupNodeOption popOption)
	{
		_popOption &= ~popOption;
	}

	public bool HadPopupOption(PopupNodeOption popOption)
	{
		return (_popOption & popOption) != 0;
	}

	public void TriggerAniOption()
	{
		_ = SceneManager.GetActiveScene().buildIndex;
	}

	public bool HasAniOption(AnimationOption option)
	{
		return (_aniOption & option) != 0;
	}

	public void AddAnimation(AnimationOption aniOption)
	{
		_aniOption |= aniOption;
	}

	public void RemoveAnimation(AnimationOption aniOption)
	{
		_aniOption &= ~aniOption;
	}

	/// <summary>
	/// Hides windows and clears queued options before the scene loads, so no old request fires in
	/// the loading scene.
	/// </summary>
	public void ReloadLoadingScene()
	{
		HideAllWindow();
		clearOption();
		Global.Instance.LoadNewScene(SceneName.LoadingScene);
	}

	public void ReloadEducationScene(string scene)
	{
		SingletonData<SettingManager>.Instance.currentSceneName = scene;
		ReloadTransitionScene(SceneName.GameEducation);
	}

	public void ReloadTransitionScene(SceneName sceneName, int type = 0)
	{
		TransitionWindow window = new TransitionWindow(sceneName, type);
		SingletonData<PopupManager>.Instance.ShowWindow(window);
	}

	public void ShowWindow(Window window)
	{
		window.Show();
	}

	/// <summary>
	/// Inserting at cover's current index pushes cover up one place, so window sits directly below
	/// it in child order.
	/// </summary>
	public void ShowWindowAfter(Window window, Window cover)
	{
		GComponent inst = GRoot.inst;
		int childIndex = inst.GetChildIndex(cover);
		inst.AddChildAt(window, childIndex);
	}

	public T ShowWindow<T>() where T : Window, new()
	{
		T window = new T();
		window.Show();
		return window;
	}

	public void HideAllWindow(GObject exclude = null)
	{
		GObject[] children = GRoot.inst.GetChildren();
		foreach (GObject gObject in children)
		{
			if (gObject is Window window && window != exclude)
			{
				window.HideImmediately();
			}
		}
	}

	/// <summary>
	/// Walks popup windows from the topmost down: the first with a live MainNode is shown, and a
	/// lower one stays visible only while it and every popup above it report a background alpha
	/// channel.
	/// </summary>
	public void CheckWindowOcclusionCulling(GObject exclude = null)
	{
		bool showBelow = true;
		bool foundTop = false;
		GObject[] children = GRoot.inst.GetChildren();
		for (int index = children.Length; index > 0; index--)
		{
			if (!(children[index - 1] is IPopupWindow popupWindow) || popupWindow == exclude)
			{
				continue;
			}
			if (!foundTop)
			{
				if (popupWindow.MainNode != null && popupWindow.MainNode.displayObject != null && !popupWindow.MainNode.displayObject.isDisposed)
				{
					popupWindow.MainNode.visible = true;
					showBelow = popupWindow.HasBackgroundAlphaChannel;
					foundTop = true;
				}
			}
			else
			{
				// Once showBelow turns false it stays false, so every popup further down is
				// hidden.
				showBelow = ((!showBelow) ? showBelow : popupWindow.HasBackgroundAlphaChannel);
				if (popupWindow.MainNode != null && popupWindow.MainNode.displayObject != null && !popupWindow.MainNode.displayObject.isDisposed)
				{
					popupWindow.MainNode.visible = showBelow;
				}
			}
		}
	}

	public IPopupWindow GetTopWindow()
	{
		return GRoot.inst.GetTopWindow() as IPopupWindow;
	}

	/// <summary>
	/// Counts only Window children from the top and returns the second; if that window is not an
	/// IPopupWindow the cast throws and null is returned.
	/// </summary>
	public IPopupWindow GetSecondWindow()
	{
		int numChildren = GRoot.inst.numChildren;
		int windowCount = 0;
		try
		{
			for (int index = numChildren - 1; index >= 0; index--)
			{
				GObject child = GRoot.inst.GetChildAt(index);
				if (child is Window && ++windowCount == 2)
				{
					return (IPopupWindow)child;
				}
			}
		}
		catch
		{
		}
		return null;
	}

	public bool CheckTopWindow(string resourceName)
	{
		IPopupWindow topWindow = GetTopWindow();
		if (topWindow != null)
		{
			return topWindow.ResourceName == resourceName;
		}
		return false;
	}

	public IPopupWindow GetWindow(string resourceName)
	{
		GObject[] children = GRoot.inst.GetChildren();
		foreach (GObject gObject in children)
		{
			if (gObject is IPopupWindow popupWindow && popupWindow.ResourceName == resourceName)
			{
				return popupWindow;
			}
		}
		return null;
	}

	public void PostNotification(string content)
	{
	}

	/// <summary>
	/// True when no education main node window is open.
	/// </summary>
	public bool OnGameEdu()
	{
		return GetWindow("GameEducationMainNode") == null;
	}

	public static void ProcessErrorCode(ServerErrorCode errorCode, int costId = 0, CommonUI.AlertWindowOkEvent callback = null)
	{
		double lackCount = 0.0;
		if (costId != 0)
		{
			lackCount = ConfigHandler<ObjectDataHandler>.Instance.GetFirstLackCount(costId);
		}
		ProcessErrorCodeForLackCount(errorCode, lackCount, callback);
	}

	public static void ProcessErrorCodeForLackCount(ServerErrorCode errorCode, double lackCount = 0.0, CommonUI.AlertWindowOkEvent callback = null)
	{
	}

	public static void NormalProcessErrorCode(ServerErrorCode errorCode)
	{
		// Error code 5 looks up the key "ServerErrorKey5".
		string message = Common.LocalizedStringForKey($"ServerErrorKey{(int)errorCode}");
		CommonUI.SimpleAlertWindow window = new CommonUI.SimpleAlertWindow(string.Empty, message);
		SingletonData<PopupManager>.Instance.ShowWindow(window);
	}
}
/// <summary>
/// Base for game rules: updateStatus calls the hook for each status change once, and update calls
/// the matching per-frame hook while not paused.
/// </summary>
public class Rule
{
	public string name;

	public bool paused;

	public EducationUI.EducationNode mainNode;

	protected Dictionary<string, object> _config;

	public GameLib.NotificationCenter.NotificationCenter noticeCenter => mainNode.noticeCenter;

	public RuleManager ruleMgr => mainNode.ruleMgr;

	public EducationData mainData => mainNode.mainData;

	public UnitManager unitMgr => mainNode.unitMgr;

	/// <summary>
	/// Keeps the given dictionary as the rule's config.
	/// </summary>
	public Rule(Dictionary<string, object> parameters)
	{
		_config = parameters;
	}

	public virtual void updateStatus(GameStatus status)
	{
		if (status == GameStatus.Prepare)
		{
			prepareGame();
		}
		else if (status == GameStatus.Start)
		{
			startGame();
		}
		else if (status == GameStatus.Progress)
		{
			progressGame();
		}
		else if (status == GameStatus.Stop)
		{
			stopGame();
		}
		else if (status == GameStatus.Over)
		{
			overGame();
		}
	}

	public virtual void update(float dt)
	{
		if (!paused)
		{
			GameStatus status = mainNode.status;
			// Prepare has a one-time hook in updateStatus but no per-frame hook here.
			if (status == GameStatus.Start)
			{
				startUpdate(dt);
			}
			else if (status == GameStatus.Progress)
			{
				progressUpdate(dt);
			}
			else if (status == GameStatus.Stop)
			{
				stopUpdate(dt);
			}
			else if (status == GameStatus.Over)
			{
				overUpdate(dt);
			}
		}
	}

	/// <summary>
	/// Unregisters before mainNode is cleared, since noticeCenter is read through mainNode;
	/// afterwards the rule stays paused and its accessors cannot be used.
	/// </summary>
	public virtual void stop()
	{
		noticeCenter.RemoveRegister(this);
		GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister(this);
		mainNode = null;
		paused = true;
	}

	public virtual void start()
	{
	}

	public virtual void prepareGame()
	{
	}

	public virtual void startGame()
	{
	}

	public virtual void progressGame()
	{
	}

	public virtual void stopGame()
	{
	}

	public virtual void overGame()
	{
	}

	public virtual void startUpdate(float dt)
	{
	}

	public virtual void progressUpdate(float dt)
	{
	}

	public virtual void stopUpdate(float dt)
	{
	}

	public virtual void overUpdate(float dt)
	{
	}

	public virtual void touchButton()
	{
	}
}
/// <summary>
/// Owns the rules of one education node and forwards status changes, updates and button touches to
/// each rule in the order they were added.
/// </summary>
public class RuleManager
{
	public EducationUI.EducationNode mainNode;

	private ExtendList<Rule> _rules;

	public Rule[] rules => _rules.ToArray;

	public RuleManager()
	{
		_rules = new ExtendList<Rule>();
	}

	public void addRule(Rule rule)
	{
		// The default name is the rule's type name, so two rules of the same type share a name
		// unless one is given.
		addRule(rule, rule.GetType().Name);
	}

	/// <summary>
	/// mainNode must already be set, since start runs before the rule is added and may use the
	/// node's accessors.
	/// </summary>
	public void addRule(Rule rule, string name)
	{
		rule.name = name;
		rule.mainNode = mainNode;
		rule.start();
		_rules.Add(rule);
	}

	public void updateStatus(GameStatus status)
	{
		Rule[] toArray = _rules.ToArray;
		foreach (Rule rule in toArray)
		{
			rule.updateStatus(status);
		}
	}

	public void update(float dt)
	{
		Rule[] toArray = _rules.ToArray;
		foreach (Rule rule in toArray)
		{
			rule.update(dt);
		}
	}

	/// <summary>
	/// Stops each rule, which unregisters it and pauses it, before the list is emptied.
	/// </summary>
	public void removeAllRules()
	{
		Rule[] toArray = _rules.ToArray;
		foreach (Rule rule in toArray)
		{
			rule.stop();
		}
		_rules.Clear();
	}

	public void stop()
	{
		removeAllRules();
		mainNode = null;
	}

	public void touchButton()
	{
		Rule[] toArray = _rules.ToArray;
		foreach (Rule rule in toArray)
		{
			rule.touchButton();
		}
	}

	/// <summary>
	/// Returns the first rule added under that name, or null.
	/// </summary>
	public Rule getRuleByName(string name)
	{
		Rule[] toArray = _rules.ToArray;
		foreach (Rule rule in toArray)
		{
			if (rule.name == name)
			{
				return rule;
			}
		}
		return null;
	}
}
