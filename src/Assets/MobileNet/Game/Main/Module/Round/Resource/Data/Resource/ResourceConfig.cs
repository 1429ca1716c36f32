/*
 * Holds one resource's static settings parsed from a config dictionary: id, source url, linked
 * object config and count cap. FullUrl resolves the url on first use and caches it.
 */
using System;
using System.Collections.Generic;

public class ResourceConfig
{
    private Dictionary<string, object> _config;
    private string _fullUrl;

    public int Id
    {
        get;
        private set;
    }

    private string Url
    {
        get;
        set;
    }

    public ObjectConfig ObjectConfig
    {
        get;
        private set;
    }

    public string FullUrl
    {
        get
        {
            // Computed on first read and then returned unchanged. Urls starting with
            // CacheUtils.URL_PREFIX go through FairyGUI's NormalizeURL; all others go through
            // FileUtils.GetFullPath.
            if(string.IsNullOrEmpty(_fullUrl))
            {
                if(Url.StartsWith(CacheUtils.URL_PREFIX))
                {
                    _fullUrl = FairyGUI.UIPackage.NormalizeURL(Url);
                }
                else
                {
                    _fullUrl = SingletonData<FileUtils>.Instance.GetFullPath(Url);
                }
            }
            return _fullUrl;
        }
    }

    public double Limit
    {
        get;
        private set;
    }
    
    public void ReloadConfig(Dictionary<string, object> config)
    {
        // An empty or null config leaves every earlier value in place.
        if (DictionaryConvert.isEmpty(config))
        {
            return;
        }
        _config = config;
        Id = DictionaryConvert.intValue(_config, "id", 0);
        Url = DictionaryConvert.stringValue(_config, "url", null);
        ObjectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("resource", Id);
        // Falls back to 0. ResourceData.ReloadCount applies a cap only when the limit is above 0.
        Limit = DictionaryConvert.doubleValue(_config, "limit", 0);
    }
}
