// Stand-in for the program's backend (the servers behind APP.BaseUrl_data and APP.BaseUrl_mainData),
// which can't be had here. It answers RequestApi's calls, POST /<call name> with a JSON body, from
// data.json beside it, and serves a generated WAV tone under /audio/ for auditions. Membership is
// sold through a billing service, so it answers unpaid: no account is a member and no order is
// ever marked paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace VoiceStudioServer
{
    public class Server
    {
        private readonly WebApplication app;

        private readonly JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));

        private readonly List<JObject> invoices = new List<JObject>();

        private readonly List<JObject> orders = new List<JObject>();

        /// <summary>
        /// Listens on url, such as "http://localhost:5080/", which must be a loopback address.
        /// </summary>
        public Server(string url)
        {
            if (!new Uri(url).IsLoopback)
            {
                throw new ArgumentException("the stand-in server listens on loopback only: " + url);
            }
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            app = builder.Build();
            app.Urls.Add(url);
            app.MapGet("/audio/{name}", (string name) => Results.File(Tone(name), "audio/wav"));
            app.MapPost("/{name}", async (string name, HttpRequest request) =>
            {
                string body = await new StreamReader(request.Body, Encoding.UTF8).ReadToEndAsync();
                JObject param = body.Trim().Length > 0 ? JObject.Parse(body) : new JObject();
                lock (data)
                {
                    JObject reply = Answer(name, param, request.Scheme + "://" + request.Host + "/");
                    return reply == null ? Results.NotFound() : Results.Content(reply.ToString(), "application/json; charset=utf-8");
                }
            });
        }

        public void Start()
        {
            app.StartAsync().Wait();
        }

        public void Stop()
        {
            app.StopAsync().Wait();
        }

        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://localhost:5080/";
            var server = new Server(url);
            server.Start();
            Console.WriteLine("VoiceStudioServer stand-in listening on " + url);
            server.app.WaitForShutdown();
        }

        /// <summary>
        /// The reply to the call named name, or null for no such call; home is this server's own address.
        /// </summary>
        private JObject Answer(string name, JObject request, string home)
        {
            string userid = (string)request["userid"] ?? "";
            switch (name)
            {
                case "getAnchorDatas":
                    var anchors = (JArray)data["anchors"].DeepClone();
                    foreach (var url in anchors.SelectTokens("$..url").Cast<JValue>())
                    {
                        url.Value = home + url.Value;
                    }
                    return new JObject { ["status"] = "0", ["anchors"] = anchors };
                case "getAnchorType":
                    return new JObject { ["status"] = "0", ["items"] = data["items"].DeepClone() };
                case "getBills":
                    return new JObject { ["status"] = "0", ["history"] = new JArray(Bills(userid).Select(b => b.DeepClone())) };
                case "SendInvoice":
                    return new JObject { ["info"] = Invoice(request, userid) };
                case "getPaymentInfo":
                    return PaymentInfo(userid);
                case "getCouponInfo":
                    return new JObject { ["status"] = "0", ["coupo"] = data["coupons"].DeepClone() };
                case "aliPayQRcode":
                    string aliOrder = Order(request, userid, home + "pay/alipay");
                    return aliOrder == null
                        ? new JObject { ["code"] = "40004", ["msg"] = "fee and productName are needed" }
                        : new JObject { ["code"] = "10000", ["qr_code"] = aliOrder };
                case "getWXPayBarcode":
                    string wxOrder = Order(request, userid, home + "pay/wxpay");
                    return wxOrder == null
                        ? new JObject { ["status"] = "1", ["info"] = "fee and productName are needed" }
                        : new JObject { ["status"] = "0", ["code_url"] = wxOrder };
                default:
                    return null;
            }
        }

        private IEnumerable<JToken> Bills(string userid)
        {
            return data["bills"].Where(b => (string)b["userid"] == userid);
        }

        private string Invoice(JObject request, string userid)
        {
            foreach (string key in new[] { "title", "code", "email", "phone", "fee", "bills" })
            {
                if (string.IsNullOrWhiteSpace((string)request[key]))
                {
                    return key + " is missing";
                }
            }
            if (!Bills(userid).Any(b => (string)b["tradeno"] == (string)request["bills"]))
            {
                return "no bill " + request["bills"] + " for this user";
            }
            invoices.Add(request);
            return "success";
        }

        private JObject PaymentInfo(string userid)
        {
            var account = data["accounts"].FirstOrDefault(a => (string)a["userid"] == userid);
            if (account == null)
            {
                return new JObject { ["status"] = "1", ["info"] = "no account " + userid };
            }
            var reply = (JObject)account.DeepClone();
            reply["status"] = "0";
            reply["vipStatus"] = "0";
            reply["isinsvip"] = "0";
            reply["upsvipmonths"] = "0";
            return reply;
        }

        /// <summary>
        /// Records an unpaid order and gives the text of its payment code, or null without fee or productName.
        /// </summary>
        private string Order(JObject request, string userid, string payUrl)
        {
            string fee = (string)request["fee"];
            string productName = (string)request["productName"];
            if (string.IsNullOrWhiteSpace(fee) || string.IsNullOrWhiteSpace(productName))
            {
                return null;
            }
            string tradeno = "T" + DateTime.Now.ToString("yyyyMMddHHmmss") + (orders.Count + 1).ToString("0000");
            orders.Add(new JObject { ["tradeno"] = tradeno, ["userid"] = userid, ["productName"] = productName, ["type"] = request["type"], ["fee"] = fee, ["paid"] = false });
            return payUrl + "?tradeno=" + tradeno + "&fee=" + fee;
        }

        /// <summary>
        /// One second of a sine tone as 16-bit mono WAV, its pitch taken from the name.
        /// </summary>
        private static byte[] Tone(string name)
        {
            const int rate = 8000;
            double frequency = 220 + name.Sum(c => c) % 12 * 40;
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + rate * 2);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(rate);
            writer.Write(rate * 2);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(rate * 2);
            for (int i = 0; i < rate; i++)
            {
                writer.Write((short)(Math.Sin(2 * Math.PI * frequency * i / rate) * 8000));
            }
            return stream.ToArray();
        }
    }
}
