// Stand-in for WebEOC's SOAP API (api.asmx, SOAP 1.1 document/literal, namespace urn:com:esi911:webeoc7:api:1.0),
// written from IRIS's client of it (APISoap / APISoapClient, WebEocClient). It serves the operations WebEocClient calls:
// Ping (-> "pong"), GetDataByDataId, GetFilteredData, AddData, AddRelatedData, UpdateData, UpdateRelatedData, over
// boards kept in memory (see Boards.cs); GetData (a whole view) is served too, for tests to see what a board holds.
// Every call's credentials are checked: user name and password, and position / incident when set at start and sent;
// wrong ones, an unknown board or operation get a SOAP fault whose detail holds a <description> (WebEocClient reads it),
// after an ExceptionDetail, which Mono's WCF client reads the detail as (without it Mono throws a SerializationException).
// Usage: mono WebEoc.exe <port> <username> <password> [--position P] [--incident I] [--board NAME]...
// (board "IRIS" when none is named); listens on http://127.0.0.1:<port>/ at any path, e.g. /eoc7/api.asmx.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace WebEoc
{
    internal static class Program
    {
        private const string Ns = "urn:com:esi911:webeoc7:api:1.0";
        private const string Soap11 = "http://schemas.xmlsoap.org/soap/envelope/";

        private static readonly object Lock = new object();
        private static readonly Dictionary<string, Board> Boards = new Dictionary<string, Board>(StringComparer.OrdinalIgnoreCase);
        private static string _username, _password, _position, _incident;

        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 3 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono WebEoc.exe <port> <username> <password> [--position P] [--incident I] [--board NAME]...");
                return 1;
            }
            _username = args[1];
            _password = args[2];
            for (var i = 3; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--position": _position = args[i + 1]; break;
                    case "--incident": _incident = args[i + 1]; break;
                    case "--board": Boards[args[i + 1]] = new Board(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 1;
                }
            }
            if (Boards.Count == 0) Boards["IRIS"] = new Board("IRIS");

            var prefix = $"http://127.0.0.1:{port}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine($"WebEOC API stand-in listening on {prefix} (boards: {string.Join(", ", Boards.Keys)})");

            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        Handle(context);
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(ex);
                        try { context.Response.Abort(); } catch { }
                    }
                });
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            if (request.HttpMethod != "POST")
            {
                Write(context, 200, "text/plain", "WebEOC API stand-in: POST SOAP 1.1 requests here.");
                return;
            }

            string body;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var envelopeNs = Soap11;
            var operation = "?";
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(body);
                envelopeNs = doc.DocumentElement.NamespaceURI;
                var bodyElement = Child(doc.DocumentElement, "Body");
                var call = bodyElement?.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                if (call == null) throw new SoapFault("No operation in the SOAP body");
                operation = call.LocalName;
                if (call.NamespaceURI != Ns) throw new SoapFault($"Operation {operation} is not in namespace {Ns}");

                string result;
                lock (Lock)
                {
                    result = Invoke(operation, call);
                }
                Console.WriteLine($"{operation} -> {(result.Length > 200 ? result.Substring(0, 200) + "…" : result)}");
                Write(context, 200, "text/xml; charset=utf-8", Envelope(envelopeNs, w =>
                {
                    w.WriteStartElement(operation + "Response", Ns);
                    w.WriteElementString(operation + "Result", Ns, result);
                    w.WriteEndElement();
                }));
            }
            catch (Exception ex) when (ex is SoapFault || ex is XmlException || ex is FormatException)
            {
                Console.WriteLine($"{operation} -> fault: {ex.Message}");
                Write(context, 500, "text/xml; charset=utf-8", Envelope(envelopeNs, w =>
                {
                    w.WriteStartElement("Fault", envelopeNs);
                    w.WriteElementString("faultcode", (ex is SoapFault ? "soap:Client" : "soap:Server"));
                    w.WriteElementString("faultstring", ex.Message);
                    w.WriteStartElement("detail");
                    w.WriteStartElement("ExceptionDetail", "http://schemas.datacontract.org/2004/07/System.ServiceModel");
                    w.WriteElementString("Message", "http://schemas.datacontract.org/2004/07/System.ServiceModel", ex.Message);
                    w.WriteEndElement();
                    w.WriteStartElement("error", Ns);
                    w.WriteElementString("description", Ns, ex.Message);
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                }));
            }
        }

        private static string Invoke(string operation, XmlElement call)
        {
            CheckCredentials(Child(call, "credentials"));

            switch (operation)
            {
                case "Ping":
                    return "pong";
                case "GetData":
                    return Board.ToXml(GetBoard(call).Filter(Text(call, "DisplayViewName"), new List<KeyValuePair<string, string>>()));
                case "GetDataByDataId":
                    var record = GetBoard(call).Find(Text(call, "DisplayViewName"), Int(call, "DataId"));
                    return Board.ToXml(record == null ? new Record[0] : new[] { record });
                case "GetFilteredData":
                    return Board.ToXml(GetBoard(call).Filter(Text(call, "DisplayViewName"), Board.ParseFields(Text(call, "XmlUserFilter"))));
                case "AddData":
                    return GetBoard(call).Add(Text(call, "InputViewName"), Board.NewRecord(Text(call, "XmlData"))).ToString();
                case "AddRelatedData":
                    return GetBoard(call).AddRelated(Text(call, "InputViewName"), Board.NewRecord(Text(call, "XmlData")),
                        Text(call, "RelatedTable"), Int(call, "RelatedDataId")).ToString();
                case "UpdateData":
                    return GetBoard(call).Update(Text(call, "InputViewName"), Int(call, "DataId"), Board.ParseFields(Text(call, "XmlData"))).ToString();
                case "UpdateRelatedData":
                    return GetBoard(call).UpdateRelated(Text(call, "InputViewName"), Int(call, "DataId"), Board.ParseFields(Text(call, "XmlData")),
                        Text(call, "RelatedTable"), Int(call, "RelatedDataId")).ToString();
                default:
                    throw new SoapFault($"Operation {operation} is not served by this stand-in");
            }
        }

        private static void CheckCredentials(XmlElement credentials)
        {
            if (credentials == null) throw new SoapFault("Credentials are required");
            var position = Text(credentials, "Position");
            var incident = Text(credentials, "Incident");
            // Only the single user name and password given at start are accepted here, whereas
            // WebEOC checks against its own user accounts.
            if (Text(credentials, "Username") != _username || Text(credentials, "Password") != _password)
                throw new SoapFault("Invalid user name or password");
            if (_position != null && !string.IsNullOrEmpty(position) && !string.Equals(position, _position, StringComparison.OrdinalIgnoreCase))
                throw new SoapFault($"User is not assigned to position \"{position}\"");
            if (_incident != null && !string.IsNullOrEmpty(incident) && !string.Equals(incident, _incident, StringComparison.OrdinalIgnoreCase))
                throw new SoapFault($"Incident \"{incident}\" does not exist");
        }

        private static Board GetBoard(XmlElement call)
        {
            var name = Text(call, "BoardName");
            Board board;
            if (name == null || !Boards.TryGetValue(name, out board)) throw new SoapFault($"Board \"{name}\" does not exist");
            return board;
        }

        private static XmlElement Child(XmlElement parent, string localName)
        {
            return parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == localName);
        }

        private static string Text(XmlElement parent, string localName)
        {
            return Child(parent, localName)?.InnerText;
        }

        private static int Int(XmlElement parent, string localName)
        {
            var text = Text(parent, localName);
            if (text == null) throw new SoapFault(localName + " is required");
            return XmlConvert.ToInt32(text.Trim());
        }

        private static string Envelope(string envelopeNs, Action<XmlWriter> writeBody)
        {
            var builder = new StringBuilder();
            using (var w = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = false }))
            {
                w.WriteStartElement("soap", "Envelope", envelopeNs);
                w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("soap", "Body", envelopeNs);
                writeBody(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return builder.ToString().Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");
        }

        private static void Write(HttpListenerContext context, int status, string contentType, string body)
        {
            var bytes = new UTF8Encoding(false).GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
