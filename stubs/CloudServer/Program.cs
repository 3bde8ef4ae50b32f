// Stand-in for the cloud server that the build add-in's cloud download (008, through 017's HttpClientHelper) talks to,
// run on this machine; the "FBoxServer" setting points at it. Sign-in is not rebuilt: the account of account.json
// (by its Name, any password) gets tokens, a refresh token gets a new access token, and every other route takes any
// bearer token given and answers 401 without one.
//   GET  /api/firmware/account/gettoken?username=..&password=.. -> {Access_Token, Refresh_Token}
//   GET  /api/firmware/account/refreshtoken?refreshtoken=.. -> {Access_Token, Refresh_Token}
//   GET  /api/firmware/account/getuser    -> {Id, Name} of <folder>/account.json
//   GET  /api/firmware/box/getlist        -> the boxes of <folder>/boxes.json, without their "Password"
//   POST /api/firmware/hmi/verifypassword -> [{SerialNumber, Password}] checked against boxes.json: [{SerialNumber, State}]
//   POST /api/firmware/file/check         -> of the md5s sent, those the server does not hold yet
//   POST /api/firmware/file/upload?md5=.. -> keeps the multipart file as <folder>/files/<md5>
//   POST /api/firmware/hmi/download       -> appends the request to <folder>/downloads.json (one JSON a line)
//   POST /api/ai/platform/account/ai/login/mock -> {code: 0, data: a new translation token} (the AI sign-in of the
//                                           translation command; like sign-in, not rebuilt: any signed-in account has it)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: CloudServer <port> <folder with boxes.json>");
                return 1;
            }
            var prefix = "http://localhost:" + args[0] + "/";
            var folder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(Path.Combine(folder, "files"));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("listening on " + prefix);
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Answer(context, folder);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private static void Answer(HttpListenerContext context, string folder)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery);
            if (request.HttpMethod == "GET" && path == "/api/firmware/account/refreshtoken")
            {
                var refreshToken = request.QueryString["refreshtoken"];
                if (string.IsNullOrEmpty(refreshToken))
                {
                    context.Response.StatusCode = 401;
                    return;
                }
                Json(context, new JObject { ["Access_Token"] = Guid.NewGuid().ToString("N"), ["Refresh_Token"] = refreshToken });
                return;
            }

            if (request.HttpMethod == "GET" && path == "/api/firmware/account/gettoken")
            {
                var file = Path.Combine(folder, "account.json");
                var userName = request.QueryString["username"];
                if (!File.Exists(file) || string.IsNullOrEmpty(userName) || (string)JObject.Parse(File.ReadAllText(file))["Name"] != userName)
                {
                    context.Response.StatusCode = 401;
                    return;
                }
                Json(context, new JObject { ["Access_Token"] = Guid.NewGuid().ToString("N"), ["Refresh_Token"] = Guid.NewGuid().ToString("N") });
                return;
            }

            var authorization = request.Headers["Authorization"] ?? string.Empty;
            if (!authorization.StartsWith("Bearer ", StringComparison.Ordinal) || authorization.Length == "Bearer ".Length)
            {
                context.Response.StatusCode = 401;
                return;
            }

            if (request.HttpMethod == "GET" && path == "/api/firmware/account/getuser")
            {
                var file = Path.Combine(folder, "account.json");
                Json(context, File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject());
            }
            else if (request.HttpMethod == "GET" && path == "/api/firmware/box/getlist")
            {
                var boxes = ReadBoxes(folder);
                foreach (var box in boxes.OfType<JObject>())
                {
                    box.Remove("Password");
                }
                Json(context, boxes);
            }
            else if (request.HttpMethod == "POST" && path == "/api/firmware/hmi/verifypassword")
            {
                var boxes = ReadBoxes(folder).OfType<JObject>().ToList();
                var results = new JArray();
                foreach (var item in JArray.Parse(Body(request)).OfType<JObject>())
                {
                    var serial = (string)item["SerialNumber"];
                    var box = boxes.FirstOrDefault(b => (string)b["SerialNumber"] == serial);
                    var ok = box != null && (string)box["Password"] == (string)item["Password"];
                    results.Add(new JObject { ["SerialNumber"] = serial, ["State"] = ok ? "Success" : "Failure" });
                }
                Json(context, results);
            }
            else if (request.HttpMethod == "POST" && path == "/api/firmware/file/check")
            {
                var missing = JArray.Parse(Body(request)).Select(t => (string)t)
                    .Where(md5 => !File.Exists(Path.Combine(folder, "files", Path.GetFileName(md5))));
                Json(context, new JArray(missing));
            }
            else if (request.HttpMethod == "POST" && path == "/api/firmware/file/upload")
            {
                var md5 = request.QueryString["md5"];
                if (string.IsNullOrEmpty(md5))
                {
                    context.Response.StatusCode = 400;
                    return;
                }
                File.WriteAllBytes(Path.Combine(folder, "files", Path.GetFileName(md5)), FirstPart(request));
                Json(context, new JObject());
            }
            else if (request.HttpMethod == "POST" && path == "/api/firmware/hmi/download")
            {
                var snapshot = JToken.Parse(Body(request)).ToString(Formatting.None);
                File.AppendAllText(Path.Combine(folder, "downloads.json"), snapshot + "\n");
                Json(context, new JObject());
            }
            else if (request.HttpMethod == "POST" && path == "/api/ai/platform/account/ai/login/mock")
            {
                Json(context, new JObject { ["code"] = 0, ["data"] = Guid.NewGuid().ToString("N") });
            }
            else
            {
                context.Response.StatusCode = 404;
            }
        }

        private static JArray ReadBoxes(string folder)
        {
            var file = Path.Combine(folder, "boxes.json");
            return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
        }

        private static string Body(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>The content of the first part of a multipart/form-data body.</summary>
        private static byte[] FirstPart(HttpListenerRequest request)
        {
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            var bytes = body.ToArray();
            var boundary = "--" + request.ContentType.Split(';').Select(p => p.Trim())
                .First(p => p.StartsWith("boundary=", StringComparison.Ordinal)).Substring("boundary=".Length).Trim('"');
            var text = Encoding.GetEncoding("ISO-8859-1").GetString(bytes);
            var start = text.IndexOf("\r\n\r\n", text.IndexOf(boundary, StringComparison.Ordinal), StringComparison.Ordinal) + 4;
            var end = text.IndexOf("\r\n" + boundary, start, StringComparison.Ordinal);
            return bytes.Skip(start).Take(end - start).ToArray();
        }

        private static void Json(HttpListenerContext context, JToken value)
        {
            var bytes = Encoding.UTF8.GetBytes(value.ToString(Formatting.None));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
