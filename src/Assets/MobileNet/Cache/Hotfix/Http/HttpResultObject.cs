/*
 * Holds the part shared by every parsed reply. reload() records the "status" and "message" fields
 * and sets hasReload; subclasses extend reload() to read their "data" section.
 */
using System.Collections.Generic;

public class HttpResultObject
{
    public int status
    {
        get;
        private set;
    }

    public string message
    {
        get;
        private set;
    }

    public bool hasReload
    {
        get;
        private set;
    }

    public virtual void initialize()
    {
        hasReload = false;

    }

    public virtual void reload(Dictionary<string, object> parameters)
    {
        // hasReload becomes true even when status reports a failure. The default 0 passed for
        // status is the value HttpObject treats as success.
        hasReload = true;
        status = DictionaryConvert.intValue(parameters, "status", 0);
        message = DictionaryConvert.stringValue(parameters, "message", null);
    }
}
