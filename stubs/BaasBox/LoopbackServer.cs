// Stand-in for the BaasBox analytics server: an HTTP server on 127.0.0.1 that keeps the documents it is sent in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace BaasBox
{
    /// <summary>
    /// Answers what the game sends (BaasBoxRestHelper, RestHelper), as {"result":"ok","data":...,"http_code":200}:
    /// POST /api/document/C creates a document with a new "id"; GET /api/document/C[?where=key='value'] lists;
    /// POST /api/document/C/ID with X-HTTP-Method-Override PUT replaces the whole document, DELETE removes it
    /// (404 when there is no such document); POST /api/plugin/example.sceneloading and example.download create or
    /// update the document of collection sceneloading or downloadassets whose "id" the body names.
    /// </summary>
    public static class LoopbackServer
    {
        private static readonly Dictionary<string, List<JsonData>> collections = new Dictionary<string, List<JsonData>>();
        private static string address;

        /// <summary>
        /// Starts the server on a free port, once; returns its address, such as http://127.0.0.1:41234.
        /// </summary>
        public static string Start()
        {
            lock (collections)
            {
                if (address == null)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    var listener = new HttpListener();
                    listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                    listener.Start();
                    new Thread(() => Serve(listener)) { IsBackground = true }.Start();
                    address = "http://127.0.0.1:" + port;
                    Console.WriteLine("[BaasBox] listening on " + address);
                }
                return address;
            }
        }

        private static void Serve(HttpListener listener)
        {
            while (true)
            {
                var context = listener.GetContext();
                int status;
                string answer;
                try
                {
                    lock (collections)
                    {
                        (status, answer) = Handle(context.Request);
                    }
                }
                catch (Exception e)
                {
                    (status, answer) = (400, "{\"result\":\"error\",\"message\":" + JsonMapper.ToJson(e.Message) + ",\"http_code\":400}");
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static (int, string) Handle(HttpListenerRequest request)
        {
            // Real BaasBox rejects requests that lack its app code and session headers. This stub
            // never reads any header but X-HTTP-Method-Override.
            string method = request.Headers["X-HTTP-Method-Override"] ?? request.HttpMethod;
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            JsonData body = null;
            if (request.HasEntityBody)
            {
                body = JsonMapper.ToObject(new StreamReader(request.InputStream).ReadToEnd());
            }
            if (path.Length == 3 && path[0] == "api" && path[1] == "plugin")
            {
                var plugin = Documents(path[2] == "example.sceneloading" ? "sceneloading" : "downloadassets");
                var record = plugin.Find(d => Field(d, "id") == (string)body["id"]);
                if (record == null)
                {
                    plugin.Add(body);
                    Console.WriteLine("[BaasBox] created " + path[2] + " " + body.ToJson());
                    return Ok(body);
                }
                foreach (string key in ((IDictionary)body).Keys)
                {
                    record[key] = body[key];
                }
                return Ok(record);
            }
            if (path.Length < 3 || path[0] != "api" || path[1] != "document")
            {
                return (404, "{\"result\":\"error\",\"message\":\"no such resource\",\"http_code\":404}");
            }
            var documents = Documents(path[2]);
            if (path.Length == 3 && method == "POST")
            {
                // Real BaasBox stamps a new document with fields such as @rid, @version and
                // _creation_date, and refuses a collection that was never created. This stub adds
                // only a Guid "id", and Documents makes any collection on first use.
                body["id"] = Guid.NewGuid().ToString();
                documents.Add(body);
                Console.WriteLine("[BaasBox] created " + path[2] + " " + body.ToJson());
                return Ok(body);
            }
            if (path.Length == 3)
            {
                var found = new JsonData();
                found.SetJsonType(JsonType.Array);
                string where = request.QueryString["where"];
                foreach (var document in documents.Where(d => where == null || Matches(d, where)))
                {
                    found.Add(document);
                }
                return Ok(found);
            }
            int index = documents.FindIndex(d => Field(d, "id") == path[3]);
            if (index < 0)
            {
                return (404, "{\"result\":\"error\",\"message\":\"document not found\",\"http_code\":404}");
            }
            if (method == "DELETE")
            {
                documents.RemoveAt(index);
                Console.WriteLine("[BaasBox] deleted " + path[2] + " " + path[3]);
                return Ok(new JsonData(""));
            }
            body["id"] = path[3];
            documents[index] = body;
            Console.WriteLine("[BaasBox] replaced " + path[2] + " " + body.ToJson());
            return Ok(body);
        }

        private static List<JsonData> Documents(string collection)
        {
            if (!collections.ContainsKey(collection))
            {
                collections[collection] = new List<JsonData>();
            }
            return collections[collection];
        }

        private static string Field(JsonData document, string key)
        {
            return ((IDictionary)document).Contains(key) && document[key] != null ? document[key].ToString() : null;
        }

        /// <summary>
        /// The one form of where clause the game sends: key='value', with \' and \\ inside the quotes.
        /// </summary>
        private static bool Matches(JsonData document, string where)
        {
            // Real BaasBox passes the where parameter to its database as a query condition, with
            // operators and several terms. This stub reads just one key='value' and compares the
            // field's text exactly.
            int equals = where.IndexOf('=');
            string quoted = where.Substring(equals + 1).Trim().Trim('\'');
            var value = new StringBuilder();
            for (int i = 0; i < quoted.Length; i++)
            {
                if (quoted[i] == '\\' && i + 1 < quoted.Length)
                {
                    i++;
                }
                value.Append(quoted[i]);
            }
            return Field(document, where.Substring(0, equals).Trim()) == value.ToString();
        }

        private static (int, string) Ok(JsonData data)
        {
            return (200, "{\"result\":\"ok\",\"data\":" + data.ToJson() + ",\"http_code\":200}");
        }
    }
}
