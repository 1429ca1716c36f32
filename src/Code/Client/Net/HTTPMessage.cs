/*
 * Wraps one parsed server reply. The dictionary constructor reads the error code, the error
 * message and the data payload once, through the virtual Init, and read-only properties expose
 * them. Module and Action are plain settable tags. The parameterless constructor leaves every
 * field at its default.
 */
using System.Collections.Generic;

namespace GameHTTP
{
    public class HTTPMessage
    {
        protected ServerErrorCode _errorCode;
        protected string _errorMsg;
        protected object _data;

        public ServerErrorCode ErrorCode
        {
            get
            {
                return _errorCode;
            }
        }

        public string ErrorMsg
        {
            get
            {
                return _errorMsg;
            }
        }

        public object Data
        {
            get
            {
                return _data;
            }
        }

        public string Module { get; set; }

        public string Action { get; set; }

        public HTTPMessage()
        {
        }

        public HTTPMessage(Dictionary<string, object> message)
        {
            Init(message);
        }

        // 服务器返回格式: {"ret": 错误码, "errMsg": 错误信息, "data": 数据}
        protected virtual void Init(Dictionary<string, object> message)
        {
            // A missing ret defaults to 0, which is ServerErrorCode.OK, so a reply without ret
            // reads as success.
            _errorCode = (ServerErrorCode)DictionaryConvert.intValue(message, "ret", 0);
            _errorMsg = DictionaryConvert.stringValue(message, "errMsg");
            _data = DictionaryConvert.objectValue(message, "data", null);
        }
    }
}
