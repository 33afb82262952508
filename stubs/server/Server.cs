// Replacement for the program's web server, serving on this machine what the program calls:
// fingerprint upload, check and delete (the bio/ files and the `fingerprints` table), and plain
// files from bio/, uploads/pix/ and update_winapp/ under its own folder.
// Usage: mono EVVOLIX.Server.exe [url] [folder]   (default http://127.0.0.1:18080/ and www/ beside it)
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;

namespace EVVOLIX.Server
{
    /// <summary>
    /// Accepts requests in a loop on a background task and handles each one on its own task; any
    /// exception becomes a 500 reply carrying the message as JSON. POST bodies are read as
    /// URL-encoded forms and routed by path. Upload stores the base64-decoded template in bio/
    /// under the given file name and replaces its fingerprints row. Check looks only at the file.
    /// Delete removes both the file and the row, and gives 404 only when neither existed. GET
    /// returns a file only when the path begins with one of the three folders and its full path
    /// stays under the root. Each SQL statement opens its own MySQL connection.
    /// </summary>
    public class BioServer
    {
        static readonly Regex BioFileName = new Regex(@"^\d+(_bup)?\.bin$");
        static readonly string[] FileFolders = { "bio/", "uploads/pix/", "update_winapp/" };

        readonly HttpListener _listener = new HttpListener();
        readonly string _root;
        readonly string _connStr = ConfigurationManager.ConnectionStrings["ValnoTecDb"].ConnectionString;

        public BioServer(string url, string root)
        {
            _root = Path.GetFullPath(root);
            Directory.CreateDirectory(Path.Combine(_root, "bio"));
            _listener.Prefixes.Add(url);
        }

        static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:18080/";
            string root = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www");
            new BioServer(url, root).Start();
            Console.WriteLine($"Serving {root} on {url}");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await _listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Handle(ctx));
                }
            });
        }

        public void Stop() => _listener.Close();

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                if (ctx.Request.HttpMethod == "POST")
                {
                    var form = ReadForm(ctx.Request);
                    if (path == "win_evvolix/api/upload_fingerprint") Upload(ctx, form);
                    else if (path == "attendance/api/check_fingerprint") Check(ctx, form);
                    else if (path == "win_app/api/delete_bio") Delete(ctx, form);
                    else Reply(ctx, 404, "{\"error\":\"not found\"}");
                }
                else if (ctx.Request.HttpMethod == "GET") ServeFile(ctx, path);
                else Reply(ctx, 405, "{\"error\":\"method not allowed\"}");
            }
            catch (Exception ex)
            {
                Reply(ctx, 500, "{\"error\":" + Json(ex.Message) + "}");
            }
        }

        void Upload(HttpListenerContext ctx, Dictionary<string, string> form)
        {
            if (!TryFields(ctx, form, out int uid, out string filename)) return;
            byte[] template;
            try { template = Convert.FromBase64String(form.TryGetValue("template", out var t) ? t : ""); }
            catch (FormatException) { template = new byte[0]; }
            if (template.Length == 0) { Reply(ctx, 400, "{\"error\":\"template missing or not base64\"}"); return; }

            File.WriteAllBytes(Path.Combine(_root, "bio", filename), template);
            Execute("DELETE FROM fingerprints WHERE uid=@uid AND filename=@filename", uid, filename);
            Execute("INSERT INTO fingerprints (uid, filename, created_at) VALUES (@uid, @filename, NOW())", uid, filename);
            Reply(ctx, 200, "{\"success\":true}");
        }

        void Check(HttpListenerContext ctx, Dictionary<string, string> form)
        {
            if (!TryFields(ctx, form, out _, out string filename)) return;
            bool exists = File.Exists(Path.Combine(_root, "bio", filename));
            Reply(ctx, 200, exists ? "{\"exists\":true}" : "{\"exists\":false}");
        }

        void Delete(HttpListenerContext ctx, Dictionary<string, string> form)
        {
            if (!TryFields(ctx, form, out int uid, out string filename)) return;
            string file = Path.Combine(_root, "bio", filename);
            bool hadFile = File.Exists(file);
            if (hadFile) File.Delete(file);
            int rows = Execute("DELETE FROM fingerprints WHERE uid=@uid AND filename=@filename", uid, filename);
            if (!hadFile && rows == 0) { Reply(ctx, 404, "{\"error\":\"nothing to delete\"}"); return; }
            Reply(ctx, 200, "{\"success\":true}");
        }

        /// <summary>user_id must be a number and filename "digits.bin" or "digits_bup.bin"; else a 400.</summary>
        static bool TryFields(HttpListenerContext ctx, Dictionary<string, string> form, out int uid, out string filename)
        {
            filename = form.TryGetValue("filename", out var f) ? f : "";
            uid = 0;
            if (!form.TryGetValue("user_id", out var u) || !int.TryParse(u, out uid) || !BioFileName.IsMatch(filename))
            {
                Reply(ctx, 400, "{\"error\":\"user_id and a filename like 42.bin or 42_bup.bin are required\"}");
                return false;
            }
            return true;
        }

        void ServeFile(HttpListenerContext ctx, string path)
        {
            string file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(path)));
            bool allowed = Array.Exists(FileFolders, p => path.StartsWith(p))
                && file.StartsWith(_root + Path.DirectorySeparatorChar);
            if (!allowed || !File.Exists(file)) { Reply(ctx, 404, "{\"error\":\"not found\"}"); return; }
            Send(ctx, 200, "application/octet-stream", File.ReadAllBytes(file));
        }

        int Execute(string sql, int uid, string filename)
        {
            using (var conn = new MySqlConnection(_connStr))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("@uid", uid);
                cmd.Parameters.AddWithValue("@filename", filename);
                return cmd.ExecuteNonQuery();
            }
        }

        static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                form[Decode(key)] = Decode(value);
            }
            return form;
        }

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        static string Json(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";

        static void Reply(HttpListenerContext ctx, int status, string json) =>
            Send(ctx, status, "application/json", Encoding.UTF8.GetBytes(json));

        static void Send(HttpListenerContext ctx, int status, string contentType, byte[] data)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }
}
