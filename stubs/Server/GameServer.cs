// Stand-in for the game's server (namespace GameServerStandIn), which is not rebuilt: a plain HTTP server on
// System.Net.HttpListener at 127.0.0.1 that answers the endpoints the game calls, from what it was sent. The
// BestHTTP stand-in sends every request to GAME_SERVER; the player starts this server on a free port and sets
// GAME_SERVER to its address.
// State is kept in memory for the server's life.
//
// Every answer is JSON {"status":0,"message":"ok","data":{...}} (status 1 and a message when the request lacks the
// user's ID). GET requests name the user by the query's "userid"; POST bodies are the game's
// {"baseInfo":{"userid",...},"data":...}. Paths are taken after ".../api/":
//   GET  leaderboard/time       data {time}: the machine's clock, in Unix seconds.
//   POST leaderboard/report     data [{user_avatar_id,user_name,level_start,level,level_time,reg_time}]: keeps the
//                               user's best result of the current period (higher level, then shorter level_time).
//   GET  leaderboard/board      data {deadline,period,current_no,current_level,current_time,list:[{no,user_id,
//                               user_avatar_id,user_name,level,level_time}]}: the current period's top N (query "N",
//                               default 100) and the user's own place (0 when the user has no result).
//   GET  leaderboard/rules      data {period,rule:[{start_level,end_level,bonus:[{item_id,count}]}]}.
//   GET  leaderboard/bonus      data {period,no,level,bonus}: the user's reward for the previous period, by the best
//                               level reached then (the rule with the highest start_level not above it); empty
//                               bonus when the user had no result then or has acknowledged it.
//   POST leaderboard/bonus/ack  data {period}: the user has received that period's reward.
//   GET  leaderboard/mails      data {mails:[{id,title,content,bonus}]}: mails for the user not yet acknowledged.
//   POST leaderboard/mails/ack  data {ids:[...]}: the user has received those mails.
// Periods are weeks, Monday 00:00 UTC to the next Monday ("deadline", Unix seconds); period numbers count weeks
// since 1970-01-05. The reward rules are the server's own settings, Server/rules.json beside the stand-in (the same
// rules as the "reward" of the game's rank.json, which the game shows until the server answers).
// Mails: the list starts empty; the game posts none. AddMail puts one (for a user, or for everyone) on it.
// GET .../version.json: the server's version file, Server/version.json beside the stand-in, as it is: the app's
// version data ({"status":0,"data":{"version":...}}), XXTEA-encrypted with the key VersionHttp decrypts with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    public class GameServer
    {
        class Entry
        {
            public string userId;
            public int avatarId;
            public string userName;
            public int level;
            public int levelTime;
            public long order;
        }

        class Mail
        {
            public int id;
            public string userId;
            public string title;
            public string content;
            public List<Dictionary<string, object>> bonus;
            public readonly HashSet<string> ackedBy = new HashSet<string>();
        }

        readonly object _lock = new object();
        readonly Dictionary<int, Dictionary<string, Entry>> _periods = new Dictionary<int, Dictionary<string, Entry>>();
        readonly HashSet<string> _bonusAcks = new HashSet<string>();
        readonly List<Mail> _mails = new List<Mail>();
        List<Dictionary<string, object>> _rules;
        long _reports;
        HttpListener _listener;

        /// <summary>The server's clock (the machine's, unless a test sets another).</summary>
        public Func<DateTimeOffset> clock = () => DateTimeOffset.UtcNow;

        /// <summary>A server on this port; 0 takes a free one.</summary>
        public GameServer(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            this.port = port;
        }

        public int port { get; private set; }

        /// <summary>The address it serves, e.g. http://127.0.0.1:5055 (what GAME_SERVER should hold).</summary>
        public string url => "http://127.0.0.1:" + port;

        public void Start()
        {
            if (_listener != null) return;
            _rules = LoadRules();
            _listener = new HttpListener();
            _listener.Prefixes.Add(url + "/");
            _listener.Start();
            HttpListener listener = _listener;
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync().ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Serve(context);
                }
            });
        }

        public void Stop()
        {
            if (_listener == null) return;
            _listener.Close();
            _listener = null;
        }

        /// <summary>Puts a mail on the server's list: for one user, or for everyone when userId is null.
        /// bonus: item ID ("honor", "iron", "key1", "key2") and count pairs.</summary>
        public int AddMail(string userId, string title, string content, IEnumerable<KeyValuePair<string, int>> bonus)
        {
            lock (_lock)
            {
                Mail mail = new Mail
                {
                    id = _mails.Count + 1,
                    userId = userId,
                    title = title,
                    content = content,
                    bonus = bonus.Select(b => new Dictionary<string, object> { { "item_id", b.Key }, { "count", b.Value } }).ToList(),
                };
                _mails.Add(mail);
                return mail.id;
            }
        }

        /// <summary>The reward rules: the server's own settings, the "rule" list of Server/rules.json beside the stand-in.</summary>
        static List<Dictionary<string, object>> LoadRules()
        {
            List<Dictionary<string, object>> rules = new List<Dictionary<string, object>>();
            string file = Path.Combine(AppContext.BaseDirectory, "Server", "rules.json");
            if (!File.Exists(file)) return rules;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            if (doc.RootElement.TryGetProperty("rule", out JsonElement list))
            {
                foreach (JsonElement rule in list.EnumerateArray())
                    if (ToObject(rule) is Dictionary<string, object> d) rules.Add(d);
            }
            return rules;
        }

        void Serve(HttpListenerContext context)
        {
            int httpStatus = 200;
            object answer;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.EndsWith("/version.json", StringComparison.Ordinal))
                {
                    ServeFile(context, Path.Combine(AppContext.BaseDirectory, "Server", "version.json"));
                    return;
                }
                int api = path.IndexOf("/api/", StringComparison.Ordinal);
                string endpoint = api >= 0 ? path.Substring(api + 5).TrimEnd('/') : null;
                Dictionary<string, object> body = null;
                if (context.Request.HttpMethod == "POST")
                {
                    using StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
                    string text = reader.ReadToEnd();
                    using JsonDocument doc = JsonDocument.Parse(text.Length == 0 ? "{}" : text);
                    body = ToObject(doc.RootElement) as Dictionary<string, object> ?? new Dictionary<string, object>();
                }
                string userId = body != null ? Str(Dict(body, "baseInfo"), "userid") : context.Request.QueryString["userid"];
                lock (_lock)
                {
                    answer = Answer(context.Request.HttpMethod, endpoint, userId, body, context.Request.QueryString["N"]);
                }
                if (answer == null)
                {
                    httpStatus = 404;
                    answer = new Dictionary<string, object> { { "status", 404 }, { "message", "no such endpoint: " + path } };
                }
            }
            catch (JsonException e)
            {
                httpStatus = 400;
                answer = new Dictionary<string, object> { { "status", 400 }, { "message", "bad JSON: " + e.Message } };
            }
            catch (Exception e)
            {
                httpStatus = 500;
                answer = new Dictionary<string, object> { { "status", 500 }, { "message", e.Message } };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, JsonOptions));
            context.Response.StatusCode = httpStatus;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>A file of the server's as it is (the version file: the app's version data, XXTEA-encrypted as the
        /// game's VersionHttp reads it, behind a byte-order mark that VersionHttp skips).</summary>
        static void ServeFile(HttpListenerContext context, string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            context.Response.StatusCode = 200;
            context.Response.ContentType = "text/plain";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The answer to one request, or null for an unknown endpoint.</summary>
        object Answer(string method, string endpoint, string userId, Dictionary<string, object> body, string topN)
        {
            DateTimeOffset now = clock();
            int period = PeriodOf(now);
            string key = method + " " + endpoint;
            if (key == "GET leaderboard/time")
                return Ok(new Dictionary<string, object> { { "time", now.ToUnixTimeSeconds() } });
            if (key == "GET leaderboard/rules")
                return Ok(new Dictionary<string, object> { { "period", period }, { "rule", _rules } });
            if (key != "GET leaderboard/board" && key != "POST leaderboard/report" && key != "GET leaderboard/bonus"
                && key != "POST leaderboard/bonus/ack" && key != "GET leaderboard/mails" && key != "POST leaderboard/mails/ack")
                return null;
            if (string.IsNullOrEmpty(userId))
                return new Dictionary<string, object> { { "status", 1 }, { "message", "userid missing" } };

            switch (key)
            {
                case "POST leaderboard/report":
                    if (body.GetValueOrDefault("data") is List<object> reports)
                        foreach (object r in reports)
                            if (r is Dictionary<string, object> d) Report(period, userId, d);
                    return Ok(null);

                case "GET leaderboard/board":
                {
                    List<Entry> ranking = Ranking(period);
                    int n = int.TryParse(topN, out int parsed) && parsed > 0 ? parsed : 100;
                    int own = ranking.FindIndex(e => e.userId == userId);
                    List<object> list = new List<object>();
                    for (int i = 0; i < ranking.Count && i < n; i++)
                    {
                        Entry e = ranking[i];
                        list.Add(new Dictionary<string, object>
                        {
                            { "no", i + 1 }, { "user_id", e.userId }, { "user_avatar_id", e.avatarId }, { "user_name", e.userName },
                            { "level", e.level }, { "level_time", e.levelTime },
                        });
                    }
                    return Ok(new Dictionary<string, object>
                    {
                        { "deadline", PeriodStart(period + 1).ToUnixTimeSeconds() },
                        { "period", period },
                        { "current_no", own >= 0 ? own + 1 : 0 },
                        { "current_level", own >= 0 ? ranking[own].level : 0 },
                        { "current_time", own >= 0 ? ranking[own].levelTime : 0 },
                        { "list", list },
                    });
                }

                case "GET leaderboard/bonus":
                {
                    int previous = period - 1;
                    List<Entry> ranking = Ranking(previous);
                    int own = ranking.FindIndex(e => e.userId == userId);
                    object bonus = new List<object>();
                    if (own >= 0 && !_bonusAcks.Contains(previous + "/" + userId))
                    {
                        Dictionary<string, object> rule = RuleFor(ranking[own].level);
                        if (rule != null && rule.GetValueOrDefault("bonus") is List<object> items) bonus = items;
                    }
                    return Ok(new Dictionary<string, object>
                    {
                        { "period", previous },
                        { "no", own >= 0 ? own + 1 : 0 },
                        { "level", own >= 0 ? ranking[own].level : 0 },
                        { "bonus", bonus },
                    });
                }

                case "POST leaderboard/bonus/ack":
                    _bonusAcks.Add(Int(Dict(body, "data"), "period") + "/" + userId);
                    return Ok(null);

                case "GET leaderboard/mails":
                    return Ok(new Dictionary<string, object>
                    {
                        {
                            "mails", _mails.Where(m => (m.userId == null || m.userId == userId) && !m.ackedBy.Contains(userId))
                                .Select(m => new Dictionary<string, object> { { "id", m.id }, { "title", m.title }, { "content", m.content }, { "bonus", m.bonus } })
                                .ToList()
                        },
                    });

                default: // POST leaderboard/mails/ack
                    if (Dict(body, "data")?.GetValueOrDefault("ids") is List<object> ids)
                        foreach (object id in ids)
                        {
                            Mail mail = _mails.Find(m => m.id == Convert.ToInt32(id));
                            if (mail != null && (mail.userId == null || mail.userId == userId)) mail.ackedBy.Add(userId);
                        }
                    return Ok(null);
            }
        }

        void Report(int period, string userId, Dictionary<string, object> d)
        {
            if (!_periods.TryGetValue(period, out Dictionary<string, Entry> entries))
                _periods[period] = entries = new Dictionary<string, Entry>();
            int level = Int(d, "level");
            int levelTime = Int(d, "level_time");
            entries.TryGetValue(userId, out Entry e);
            if (e == null)
            {
                e = new Entry { userId = userId, level = -1 };
                entries[userId] = e;
            }
            e.avatarId = Int(d, "user_avatar_id");
            e.userName = Str(d, "user_name");
            if (level > e.level || (level == e.level && levelTime < e.levelTime))
            {
                e.level = level;
                e.levelTime = levelTime;
                e.order = ++_reports;
            }
        }

        List<Entry> Ranking(int period)
        {
            if (!_periods.TryGetValue(period, out Dictionary<string, Entry> entries)) return new List<Entry>();
            return entries.Values.OrderByDescending(e => e.level).ThenBy(e => e.levelTime).ThenBy(e => e.order).ToList();
        }

        Dictionary<string, object> RuleFor(int level)
        {
            Dictionary<string, object> best = null;
            foreach (Dictionary<string, object> rule in _rules)
            {
                int start = Int(rule, "start_level");
                if (start <= level && (best == null || start > Int(best, "start_level"))) best = rule;
            }
            return best;
        }

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static readonly DateTimeOffset FirstMonday = new DateTimeOffset(1970, 1, 5, 0, 0, 0, TimeSpan.Zero);

        static int PeriodOf(DateTimeOffset time) => (int)Math.Floor((time - FirstMonday).TotalDays / 7);
        static DateTimeOffset PeriodStart(int period) => FirstMonday.AddDays(7.0 * period);

        static Dictionary<string, object> Ok(object data)
        {
            Dictionary<string, object> answer = new Dictionary<string, object> { { "status", 0 }, { "message", "ok" } };
            if (data != null) answer["data"] = data;
            return answer;
        }

        static Dictionary<string, object> Dict(Dictionary<string, object> d, string key) => d?.GetValueOrDefault(key) as Dictionary<string, object>;
        static string Str(Dictionary<string, object> d, string key) => d?.GetValueOrDefault(key)?.ToString();
        static int Int(Dictionary<string, object> d, string key)
        {
            object v = d?.GetValueOrDefault(key);
            if (v is long l) return (int)l;
            if (v is double f) return (int)f;
            return v is string s && int.TryParse(s, out int i) ? i : 0;
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = ToObject(p.Value);
                    return d;
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? n : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
