// Stand-in for the vendor's update server, for the patch-update services (065, 066) on this machine:
//   POST /connect/token (client credentials)      -> {"access_token": ..., "expires_in": 3600, "token_type": "Bearer"}
//   GET  /api/sdk/upgradePack/<n>/supportedVersions -> the patches of the folder, as [{versionNo, downloadUrl, md5, releaseNote}]
//   GET  /patches/<file>                          -> the patch file
// Patches are the files <version>.patch of the folder given; the API asks for a token it issued.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace PatchUpdateServer
{
    internal static class Program
    {
        private static readonly HashSet<string> Tokens = new HashSet<string>();

        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: PatchUpdateServer <port> <folder of <version>.patch files>");
                return 1;
            }
            var prefix = "http://localhost:" + args[0] + "/";
            var folder = Path.GetFullPath(args[1]);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("listening on " + prefix);
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Answer(context, prefix, folder);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private static void Answer(HttpListenerContext context, string prefix, string folder)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery);
            if (request.HttpMethod == "POST" && path == "/connect/token")
            {
                var form = new StreamReader(request.InputStream).ReadToEnd().Split('&')
                    .Select(p => p.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));
                if (!form.TryGetValue("grant_type", out var grant) || grant != "client_credentials" || !form.ContainsKey("client_id"))
                {
                    Send(context, 400, "{\"error\":\"invalid_request\"}");
                    return;
                }
                var token = Guid.NewGuid().ToString("N");
                lock (Tokens)
                    Tokens.Add(token);
                Send(context, 200, JsonConvert.SerializeObject(new { access_token = token, expires_in = 3600, token_type = "Bearer" }));
            }
            else if (request.HttpMethod == "GET" && path.StartsWith("/api/sdk/upgradePack/") && path.EndsWith("/supportedVersions"))
            {
                var auth = request.Headers["Authorization"] ?? "";
                bool known;
                lock (Tokens)
                    known = auth.StartsWith("Bearer ") && Tokens.Contains(auth.Substring(7));
                if (!known)
                {
                    Send(context, 401, "");
                    return;
                }
                var patches = Directory.GetFiles(folder, "*.patch").OrderBy(f => f).Select(f => new
                {
                    versionNo = Path.GetFileNameWithoutExtension(f),
                    downloadUrl = prefix + "patches/" + Uri.EscapeDataString(Path.GetFileName(f)),
                    md5 = Md5(f),
                    releaseNote = "",
                });
                Send(context, 200, JsonConvert.SerializeObject(patches));
            }
            else if (request.HttpMethod == "GET" && path.StartsWith("/patches/"))
            {
                var file = Path.Combine(folder, Path.GetFileName(Uri.UnescapeDataString(path.Substring(9))));
                if (!File.Exists(file))
                {
                    Send(context, 404, "");
                    return;
                }
                var bytes = File.ReadAllBytes(file);
                context.Response.ContentType = "application/octet-stream";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                Send(context, 404, "");
            }
        }

        private static string Md5(string file)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(file))
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToUpperInvariant();
        }

        private static void Send(HttpListenerContext context, int status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
