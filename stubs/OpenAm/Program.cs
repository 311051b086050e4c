// Stand-in for OpenAM, the sign-in service that Miroro.Common.Mvc's SsoAuthenticator calls: it reads the token
// cookie (setting OpenAmTokenCookie) and POSTs {OpenAmEndpoint}sessions/{token}?_action=validate, reading
// {"valid":..,"uid":..,"realm":..} with a JsonMediaTypeFormatter. A plain stand-in: a user name, no password.
// Usage: mono OpenAm.exe <port> <cookieName>; listens on http://127.0.0.1:<port>/ only.
//   GET  /login[?goto=URL]   sign-in form (user name); says who is signed in, if the cookie holds a known token
//   POST /login              form fields username, goto: issues a random token, remembers token -> user name,
//                            sets <cookieName>=token (Path=/, no domain) and redirects to goto if given
//   POST /sessions/{token}?_action=validate   {"valid":true,"uid":"<user>","realm":"\/"} or {"valid":false}
//   GET  /logout[?goto=URL]  forgets the cookie's token, clears the cookie, redirects to goto if given
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;

namespace OpenAm
{
    [DataContract]
    internal class ValidationResult
    {
        [DataMember(Name = "valid", Order = 1)]
        public bool Valid { get; set; }

        [DataMember(Name = "uid", Order = 2, EmitDefaultValue = false)]
        public string Uid { get; set; }

        [DataMember(Name = "realm", Order = 3, EmitDefaultValue = false)]
        public string Realm { get; set; }
    }

    internal static class Program
    {
        private static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        private static string _cookieName;

        private static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono OpenAm.exe <port> <cookieName>");
                Environment.Exit(2);
            }

            _cookieName = args[1];
            var prefix = $"http://127.0.0.1:{int.Parse(args[0])}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine($"OpenAM stand-in listening on {prefix} (cookie {_cookieName})");

            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Write(context, 500, "text/plain", ex.Message);
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            var resource = segments[0].ToLowerInvariant();
            Console.WriteLine($"{request.HttpMethod} {request.Url.AbsolutePath}");

            if (request.HttpMethod == "GET" && resource == "login")
            {
                Write(context, 200, "text/html; charset=utf-8", LoginPage(CurrentUser(request), request.QueryString["goto"]));
            }
            else if (request.HttpMethod == "POST" && resource == "login")
            {
                var form = ReadForm(request);
                form.TryGetValue("username", out var userName);
                form.TryGetValue("goto", out var gotoUrl);
                if (string.IsNullOrWhiteSpace(userName))
                {
                    Write(context, 400, "text/html; charset=utf-8", LoginPage(null, gotoUrl));
                    return;
                }

                var token = NewToken();
                // A token stays valid until its own logout and is kept only in this process's
                // memory; real OpenAM also ends a session once its idle time or maximum session
                // time runs out.
                Sessions[token] = userName.Trim();
                context.Response.AppendHeader("Set-Cookie", $"{_cookieName}={token}; Path=/");
                if (!string.IsNullOrEmpty(gotoUrl))
                    Redirect(context, gotoUrl);
                else
                    Write(context, 200, "text/html; charset=utf-8", LoginPage(userName.Trim(), null));
            }
            else if (request.HttpMethod == "POST" && resource == "sessions" && segments.Length == 2 && request.QueryString["_action"] == "validate")
            {
                var token = Uri.UnescapeDataString(segments[1]);
                // The realm reported is always the root realm "/", while real OpenAM reports the
                // realm the user signed in to.
                var result = Sessions.TryGetValue(token, out var userName)
                    ? new ValidationResult { Valid = true, Uid = userName, Realm = "/" }
                    : new ValidationResult { Valid = false };
                using (var stream = new MemoryStream())
                {
                    new DataContractJsonSerializer(typeof(ValidationResult)).WriteObject(stream, result);
                    Write(context, 200, "application/json; charset=utf-8", Encoding.UTF8.GetString(stream.ToArray()));
                }
            }
            else if (request.HttpMethod == "GET" && resource == "logout")
            {
                var cookie = request.Cookies[_cookieName];
                if (cookie != null)
                    Sessions.Remove(cookie.Value);
                context.Response.AppendHeader("Set-Cookie", $"{_cookieName}=; Path=/; Expires=Thu, 01 Jan 1970 00:00:00 GMT");
                var gotoUrl = request.QueryString["goto"];
                if (!string.IsNullOrEmpty(gotoUrl))
                    Redirect(context, gotoUrl);
                else
                    Write(context, 200, "text/html; charset=utf-8", "<!DOCTYPE html><html><body><p>Signed out.</p><p><a href=\"/login\">Sign in</a></p></body></html>");
            }
            else
            {
                Write(context, 404, "text/plain", "not found");
            }
        }

        private static string CurrentUser(HttpListenerRequest request)
        {
            var cookie = request.Cookies[_cookieName];
            return cookie != null && Sessions.TryGetValue(cookie.Value, out var userName) ? userName : null;
        }

        private static string LoginPage(string signedInAs, string gotoUrl)
        {
            var page = new StringBuilder("<!DOCTYPE html><html><head><title>Sign in</title></head><body><h1>Sign in</h1>");
            if (signedInAs != null)
                page.Append($"<p>Signed in as {WebUtility.HtmlEncode(signedInAs)}. <a href=\"/logout\">Sign out</a></p>");
            page.Append("<form method=\"post\" action=\"/login\">");
            page.Append("<label>User name <input type=\"text\" name=\"username\" autofocus></label>");
            page.Append($"<input type=\"hidden\" name=\"goto\" value=\"{WebUtility.HtmlEncode(gotoUrl ?? string.Empty)}\">");
            page.Append("<button type=\"submit\">Sign in</button></form></body></html>");
            return page.ToString();
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            var form = new Dictionary<string, string>();
            foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty;
            }
            return form;
        }

        private static string NewToken()
        {
            var bytes = new byte[24];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }

        private static void Redirect(HttpListenerContext context, string url)
        {
            context.Response.Redirect(url);
            context.Response.Close();
        }

        private static void Write(HttpListenerContext context, int status, string contentType, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
