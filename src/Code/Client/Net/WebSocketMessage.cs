/*
 * Holds one socket frame, a reply or a push, and pools instances for reuse. The outer JSON gives
 * answer, requestDataMd5 and time. Its "message" entry is a JSON string that is parsed and passed
 * to HTTPMessage for the payload. CreateResponse reuses a pooled instance through Reset, and
 * Dispose puts it back, so an instance must not be used after Dispose.
 */
using System.Collections.Generic;

namespace GameHTTP
{
    public class WebSocketMessage : HTTPMessage
    {
        /// <summary>
        /// Static pool shared by all callers; each Dispose call adds one entry.
        /// </summary>
        public static Queue<WebSocketMessage> responsePools = new Queue<WebSocketMessage>();

        private Dictionary<string, object> _message;
        private string _answer;
        private string _requestDataMd5;
        private float _time;

        public string Answer
        {
            get
            {
                return _answer;
            }
        }

        public string RequestDataMd5
        {
            get
            {
                return _requestDataMd5;
            }
        }

        public float Time
        {
            get
            {
                return _time;
            }
        }

        /// <summary>
        /// Takes a pooled instance when one exists, otherwise allocates one; either way Init reads
        /// the new dictionary.
        /// </summary>
        public static WebSocketMessage CreateResponse(Dictionary<string, object> message)
        {
            WebSocketMessage response;
            if (responsePools.Count > 0)
            {
                response = responsePools.Dequeue();
                response.Reset(message);
            }
            else
            {
                response = new WebSocketMessage(message);
            }
            return response;
        }

        public static void Clear()
        {
            responsePools.Clear();
        }

        public WebSocketMessage(Dictionary<string, object> message)
        {
            Init(message);
        }

        /// <summary>
        /// A missing or empty "message" sets MESSAGE_DECODE_FAIL and skips base.Init. This is why
        /// the timeout and clean templates carry a serialized message.
        /// </summary>
        protected override void Init(Dictionary<string, object> message)
        {
            _message = message;
            _answer = DictionaryConvert.stringValue(_message, "answer");
            _requestDataMd5 = DictionaryConvert.stringValue(_message, "requestDataMd5");
            // Frames without a time field read as 0.
            _time = DictionaryConvert.floatValue(_message, "time", 0);
            string dataMessage = DictionaryConvert.stringValue(_message, "message");
            if (string.IsNullOrEmpty(dataMessage))
            {
                _errorCode = ServerErrorCode.MESSAGE_DECODE_FAIL;
                _errorMsg = "Message decode failed";
                return;
            }
            Dictionary<string, object> networkMessage = JsonParse.DeserializeObject<Dictionary<string, object>>(dataMessage);
            base.Init(networkMessage);
        }

        public void Reset(Dictionary<string, object> message)
        {
            Init(message);
        }

        public void Dispose()
        {
            responsePools.Enqueue(this);
        }
    }
}
