// Stand-in for the game's server: answers the SDK's /game/user/* calls (src/AlsaVo/User.cs) on 127.0.0.1 from state kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Web;

namespace AlsaVo.Server
{
    /// <summary>One mail as it is given to the server: what every mailbox receives.</summary>
    public class MailGift
    {
        public string title { get; set; }
        public string message { get; set; }
        public int count { get; set; }
    }

    /// <summary>
    /// The server: accounts with ids and tokens, nicknames, language, blocks and a mailbox per
    /// account. Mail given with AddMail goes into every account's mailbox, and into the mailbox of
    /// each account that joins later. Refusals answer 200 with a languageTag/languageId that the
    /// client's language table holds.
    /// </summary>
    public class GameServer
    {
        class Mail
        {
            public int mail_id;
            public MailGift gift;
            public string create_time;
        }

        class Account
        {
            public int id;
            public string token;
            public string deviceId;
            public string nickname;
            public string language = "English";
            public string blockCode;
            public bool tester;
            public List<Mail> mailbox = new List<Mail>();
        }

        /// <summary>Everything the server keeps, as written to the state file.</summary>
        class State
        {
            public List<Account> accounts = new List<Account>();
            public List<MailGift> gifts = new List<MailGift>();
            public int nextMailId = 1;
        }

        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            IncludeFields = true,
        };

        readonly object gate = new object();
        readonly State state = new State();
        readonly string stateFile;
        readonly List<string> requests = new List<string>();
        HttpListener listener;

        /// <summary>
        /// stateFile: when given, the state is read from it (if it exists) and written back after
        /// every answer, so accounts and mailboxes outlive a restart.
        /// </summary>
        public GameServer(string stateFile = null)
        {
            this.stateFile = stateFile;
            if (stateFile != null && File.Exists(stateFile))
            {
                state = JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile), jsonOptions);
            }
        }

        /// <summary>Shown by the client's periodic check when not empty.</summary>
        public string UrgentNotice { get; set; } = "";

        /// <summary>Paths answered so far, in order (e.g. "/game/user/join").</summary>
        public List<string> Requests { get { lock (gate) return requests.ToList(); } }

        /// <summary>Starts listening on 127.0.0.1; port 0 picks a free port. Returns the base URL.</summary>
        public string Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            string url = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            Task.Run(Loop);
            return url;
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        /// <summary>
        /// Puts a mail into every mailbox, now and for each account that joins later. A mail already
        /// given (same title, message and count, e.g. from the state file) is not given again.
        /// </summary>
        public void AddMail(string title, string message, int count)
        {
            lock (gate)
            {
                if (state.gifts.Any(g => g.title == title && g.message == message && g.count == count))
                {
                    return;
                }
                var gift = new MailGift { title = title, message = message, count = count };
                state.gifts.Add(gift);
                foreach (var account in state.accounts)
                {
                    Deliver(account, gift);
                }
                Keep();
            }
        }

        /// <summary>Reads a JSON array of {"title","message","count"} and adds each as mail.</summary>
        public void AddMailFile(string path)
        {
            foreach (var gift in JsonSerializer.Deserialize<List<MailGift>>(File.ReadAllText(path)))
            {
                AddMail(gift.title, gift.message, gift.count);
            }
        }

        void Deliver(Account account, MailGift gift)
        {
            account.mailbox.Add(new Mail { mail_id = state.nextMailId++, gift = gift, create_time = DateTime.UtcNow.ToString("o") });
        }

        async Task Loop()
        {
            var current = listener;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await current.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Write(context, 500, "{\"error\":" + JsonSerializer.Serialize(e.Message) + "}");
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var form = HttpUtility.ParseQueryString(body);
            string path = context.Request.Url.AbsolutePath;
            int status = 200;
            object answer;
            lock (gate)
            {
                requests.Add(path);
                answer = Answer(path, form, ref status);
                Keep();
            }
            Write(context, status, JsonSerializer.Serialize(answer, jsonOptions));
        }

        void Keep()
        {
            if (stateFile != null)
            {
                File.WriteAllText(stateFile, JsonSerializer.Serialize(state, jsonOptions));
            }
        }

        static void Write(HttpListenerContext context, int status, string json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static object Refuse(string tag, string id)
        {
            return new Dictionary<string, object> { { "languageTag", tag }, { "languageId", id } };
        }

        static readonly object Ok = new Dictionary<string, object>();

        object AuthJson(Account account)
        {
            return new Dictionary<string, object>
            {
                { "duo_user_id", account.id },
                { "duo_token", account.token },
                { "nickname", account.nickname },
                { "is_tester", account.tester },
                { "is_blocked", account.blockCode != null },
            };
        }

        Account Find(System.Collections.Specialized.NameValueCollection form)
        {
            int.TryParse(form["duo_user_id"], out int id);
            return state.accounts.FirstOrDefault(a => a.id == id);
        }

        object Answer(string path, System.Collections.Specialized.NameValueCollection form, ref int status)
        {
            switch (path)
            {
                case "/game/user/join":
                {
                    string device = form["device_id"] ?? "";
                    var account = state.accounts.FirstOrDefault(a => a.deviceId == device);
                    if (account == null)
                    {
                        account = new Account { id = state.accounts.Count + 1, token = Guid.NewGuid().ToString("N"), deviceId = device };
                        account.nickname = "Guest" + account.id;
                        state.accounts.Add(account);
                        foreach (var gift in state.gifts)
                        {
                            Deliver(account, gift);
                        }
                    }
                    return AuthJson(account);
                }
                case "/game/user/check":
                {
                    var account = Find(form);
                    if (account == null)
                    {
                        status = 404;
                        return Refuse("error", "unknownUser");
                    }
                    return new Dictionary<string, object>
                    {
                        { "urgent_notice", UrgentNotice },
                        { "server_state", "open" },
                        { "new_mail_count", account.mailbox.Count },
                        { "is_blocked", account.blockCode != null },
                    };
                }
                case "/game/user/purchaseForOfflineUser":
                    // No store here ever pays, so no receipt is real.
                    return Refuse("error", "invalidReceipt");
            }

            var user = Find(form);
            if (path == "/game/user/login")
            {
                if (user == null || user.token != form["duo_token"])
                {
                    return Refuse("error", "invalidToken");
                }
                if (user.blockCode != null)
                {
                    return Refuse("block", user.blockCode);
                }
                return AuthJson(user);
            }
            if (user == null || user.token != form["duo_token"])
            {
                status = 401;
                return Refuse("error", "invalidToken");
            }
            switch (path)
            {
                case "/game/user/setNickname":
                {
                    string nickname = (form["nickname"] ?? "").Trim();
                    if (nickname.Length == 0)
                    {
                        return Refuse("error", "emptyNickname");
                    }
                    if (state.accounts.Any(a => a != user && a.nickname == nickname))
                    {
                        return Refuse("error", "duplicateNickname");
                    }
                    user.nickname = nickname;
                    return Ok;
                }
                case "/game/user/setLanguage":
                    user.language = form["replace_language"] ?? user.language;
                    return Ok;
                case "/game/user/setBlock":
                    user.blockCode = form["block_code"] ?? "ManipulateData";
                    return Refuse("block", user.blockCode);
                case "/game/user/getMailList":
                    return new Dictionary<string, object>
                    {
                        { "list", user.mailbox.Select(m => new Dictionary<string, object>
                            {
                                { "mail_id", m.mail_id },
                                { "json", m.gift },
                                { "create_time", m.create_time },
                            }).ToList() },
                    };
                case "/game/user/receiveMail":
                {
                    int.TryParse(form["mail_id"], out int mailId);
                    if (user.mailbox.RemoveAll(m => m.mail_id == mailId) == 0)
                    {
                        return Refuse("error", "mailNotFound");
                    }
                    return Ok;
                }
            }
            status = 404;
            return Refuse("error", "unknownRequest");
        }
    }
}
