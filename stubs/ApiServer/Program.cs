// Stands in for the vendor's cloud API (client.sc.service.example, client-eu..., client-staging...):
// an HTTP proxy on 127.0.0.1 that accepts CONNECT to those hosts and serves the API over TLS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Google.Protobuf;
using QuadaVia.SecondChance.Rpc;

namespace ApiServer
{
    public static class Program
    {
        static readonly string[] ApiHosts = { "client.sc.service.example", "client-eu.sc.service.example", "client-staging.sc.service.example" };
        static X509Certificate2 cert;
        static string hostsFile, postLog;
        static readonly object logLock = new object();

        public static int Main(string[] args)
        {
            var opt = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                opt[args[i]] = args[i + 1];
            }
            if (!opt.ContainsKey("--pfx") || !opt.ContainsKey("--hosts") || !opt.ContainsKey("--postlog"))
            {
                Console.Error.WriteLine("usage: ApiServer.exe --pfx FILE --hosts FILE --postlog FILE [--port N]");
                return 2;
            }
            cert = new X509Certificate2(opt["--pfx"], "");
            hostsFile = opt["--hosts"];
            postLog = opt["--postlog"];
            var listener = new TcpListener(IPAddress.Loopback, opt.ContainsKey("--port") ? int.Parse(opt["--port"]) : 0);
            listener.Start();
            Console.WriteLine("listening 127.0.0.1:{0}", ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    Stream s = client.GetStream();
                    var head = ReadHead(s, out var hdr) ?? new[] { "" };
                    var target = head.Length > 1 ? head[1].ToLowerInvariant() : "";
                    if (head[0] != "CONNECT" || !ApiHosts.Any(h => target == h + ":443"))
                    {
                        Console.Error.WriteLine("refused {0} {1}", head[0], target);
                        Write(s, 403, "text/plain", Encoding.ASCII.GetBytes("forbidden"), true);
                        return;
                    }
                    var w = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                    s.Write(w, 0, w.Length);
                    var ssl = new SslStream(s);
                    ssl.AuthenticateAsServer(cert, false, SslProtocols.Tls12, false);
                    while (true)
                    {
                        var req = ReadHead(ssl, out hdr);
                        if (req == null)
                        {
                            return;
                        }
                        if (hdr.TryGetValue("expect", out var ex) && ex.ToLowerInvariant() == "100-continue")
                        {
                            w = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                            ssl.Write(w, 0, w.Length);
                        }
                        var body = new byte[hdr.TryGetValue("content-length", out var cl) ? int.Parse(cl) : 0];
                        for (int n = 0, r; n < body.Length; n += r)
                        {
                            if ((r = ssl.Read(body, n, body.Length - n)) <= 0)
                            {
                                return;
                            }
                        }
                        bool close = hdr.TryGetValue("connection", out var c) && c.ToLowerInvariant() == "close";
                        Handle(ssl, req[0], req.Length > 1 ? req[1] : "", body, close);
                        if (close)
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("connection error: {0}", e.Message);
            }
        }

        static void Handle(Stream s, string method, string path, byte[] body, bool close)
        {
            string verb = method == "POST" ? path.Split('?')[0].TrimStart('/') : "";
            switch (verb)
            {
                case "register":
                case "check":
                    Console.Error.WriteLine("POST /{0} -> 401 licence refused", verb);
                    Write(s, 401, "application/json", Encoding.UTF8.GetBytes("{\"Code\":\"license_refused\",\"Status\":\"401\",\"Title\":\"Licence refused\",\"Detail\":\"This licence server accepts no licence.\"}"), close);
                    break;
                case "disposition":
                    var dReq = DispositionRequest.Parser.ParseFrom(body);
                    var host = HostOf(dReq.Url);
                    var reply = new DispositionReply { Url = dReq.Url, UrlInfo = new DispositionReply.Types.URLInfo { Host = host }, AdminDisposition = Disposition.DispNone, Kb4Disposition = Lookup(host) };
                    Console.Error.WriteLine("POST /disposition {0} -> {1}", dReq.Url, reply.Kb4Disposition);
                    Write(s, 200, "application/octet-stream", reply.ToByteArray(), close);
                    break;
                case "postaction":
                    var line = JsonFormatter.Default.Format(PostActionRequest.Parser.ParseFrom(body));
                    lock (logLock)
                    {
                        File.AppendAllText(postLog, line + "\n");
                    }
                    Console.Error.WriteLine("POST /postaction {0}", line);
                    Write(s, 200, "application/octet-stream", new byte[0], close);
                    break;
                default:
                    Console.Error.WriteLine("{0} {1} -> 404", method, path);
                    Write(s, 404, "text/plain", Encoding.ASCII.GetBytes("not found"), close);
                    break;
            }
        }

        static string HostOf(string url)
        {
            Uri u;
            return Uri.TryCreate(url, UriKind.Absolute, out u) || Uri.TryCreate("http://" + url, UriKind.Absolute, out u) ? u.Host.ToLowerInvariant() : "";
        }

        static Disposition Lookup(string host)
        {
            if (host.Length == 0)
            {
                return Disposition.DispInvalid;
            }
            var hit = File.ReadAllLines(hostsFile).Select(l => l.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(p => p.Length == 2 && !p[0].StartsWith("#") && (host == p[1].ToLowerInvariant() || host.EndsWith("." + p[1].ToLowerInvariant())))
                .OrderByDescending(p => p[1].Length).FirstOrDefault();
            switch (hit?[0])
            {
                case "good": return Disposition.DispKnownGood;
                case "bad": return Disposition.DispKnownBad;
                case "phishing": return Disposition.DispPhishing;
                default: return Disposition.DispNone;
            }
        }

        // Reads a request line and headers; returns null at end of stream.
        static string[] ReadHead(Stream s, out Dictionary<string, string> hdr)
        {
            hdr = new Dictionary<string, string>();
            var first = ReadLine(s);
            while (first == "")
            {
                first = ReadLine(s);
            }
            if (first == null)
            {
                return null;
            }
            for (var l = ReadLine(s); !string.IsNullOrEmpty(l); l = ReadLine(s))
            {
                int i = l.IndexOf(':');
                if (i > 0)
                {
                    hdr[l.Substring(0, i).Trim().ToLowerInvariant()] = l.Substring(i + 1).Trim();
                }
            }
            return first.Split(' ');
        }

        static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            for (int b; (b = s.ReadByte()) != '\n'; )
            {
                if (b < 0)
                {
                    return sb.Length > 0 ? sb.ToString() : null;
                }
                if (b != '\r')
                {
                    sb.Append((char)b);
                }
            }
            return sb.ToString();
        }

        static void Write(Stream s, int status, string type, byte[] body, bool close)
        {
            var reason = status == 200 ? "OK" : status == 401 ? "Unauthorized" : status == 403 ? "Forbidden" : "Not Found";
            var head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: {4}\r\n\r\n", status, reason, type, body.Length, close ? "close" : "keep-alive"));
            s.Write(head, 0, head.Length);
            s.Write(body, 0, body.Length);
            s.Flush();
        }
    }
}
