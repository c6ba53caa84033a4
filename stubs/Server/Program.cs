// Stands in for the app's backend: the SSO, DRS, loyalty, recipes and inspiring feed services, their
// images, the DRS sign-up/settings web pages and the MQTT broker. State lives in memory while it runs;
// the feeds, DRS programs and loyalty objectives come from the seed files in seed/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.DRS.DRS;

namespace Bravedor.Server
{
    public static class Program
    {
        class Account { public SSO.User User; public string Password, SocialType, SocialId; }
        class Place { public string Owner; public int Id; public DRSLocationInfo Info; public List<Device> Devices = new List<Device>(); public Dictionary<int, int> Stock = new Dictionary<int, int>(); public List<DRSOrderInfo> Orders = new List<DRSOrderInfo>(); }
        class Device { public string Serial, Mac, Uuid, Prereg; public Place Place; }

        static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Loyalty.ContactBaseInfo> contacts = new Dictionary<string, Loyalty.ContactBaseInfo>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Place> places = new Dictionary<string, Place>();
        static readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();
        static readonly Dictionary<string, string> pushTokens = new Dictionary<string, string>();
        static readonly SemaphoreSlim gate = new SemaphoreSlim(1);
        static int seq;
        // A blank 1x1 PNG served for every image the seeds name.
        static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+p5qgoAAAAABJRU5ErkJggg==");

        public static async Task Main(string[] args)
        {
            string Arg(string name, string def) { var i = Array.IndexOf(args, name); return i >= 0 && i + 1 < args.Length ? args[i + 1] : def; }
            var app = await Start(int.Parse(Arg("--port", "5080")), int.Parse(Arg("--mqtt-port", "1883")));
            await app.WaitForShutdownAsync();
        }

        static string Text(string name) => new StreamReader(typeof(Program).Assembly.GetManifestResourceStream(name)).ReadToEnd();
        static string Base(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";
        static JObject Seed(string name, HttpContext c) => JObject.Parse(Text(name).Replace("{base}", Base(c)));
        static IResult J(object o, int code = 200) => Results.Content(JsonConvert.SerializeObject(o), "application/json", null, code);
        static IResult Html(string body) => Results.Content($"<html><body>{body}</body></html>", "text/html");
        static async Task<T> Body<T>(HttpContext c) => JsonConvert.DeserializeObject<T>(await new StreamReader(c.Request.Body).ReadToEndAsync());
        static string F(IFormCollection f, string key) => f[key].ToString();
        static string Who(HttpContext c) { var a = c.Request.Headers.Authorization.ToString(); return a.StartsWith("Bearer ") && a.Length > 7 ? a.Substring(7) : null; }

        static SSO.LoginResponse Ok(Account a) => new SSO.LoginResponse { Logged = true, Token = Guid.NewGuid().ToString("N"), Expires = DateTime.UtcNow.AddDays(1).ToString("o"), Status = new SSO.Status { Code = 200, Message = "OK" }, User = a.User };
        // Failures keep HTTP 200 and carry the code in status, in the "[msg:'text']" form LoginSignupViewModel decodes.
        static SSO.LoginResponse Fail(int code, string text) => new SSO.LoginResponse { Status = new SSO.Status { Code = code, Message = $"[msg:'{WebUtility.UrlEncode(text)}']" } };

        static DRSResultMessage M(int code, string message) => new DRSResultMessage { code = code, message = message };
        static IResult Missing(string what) => J(M(404, what + " not found"), 404);
        static Place Own(HttpContext c, string uuid) => uuid != null && places.TryGetValue(uuid, out var l) && l.Owner == Who(c) ? l : null;

        static List<DRSDRSInfo> Programs(HttpContext c)
        {
            var list = Seed("seed.json", c)["drs"].ToObject<List<DRSDRSInfo>>();
            foreach (var p in list)
            {
                var ui = $"{Base(c)}/services/ui/{p.id}";
                p.registrationUrl = ui + "/register"; p.registrationCallbackUrl = ui + "/registered";
                p.changeSettingsUrl = ui + "/settings"; p.changeSettingsCallbackUrl = ui + "/saved";
            }
            return list;
        }

        static List<DRSDRSInfo> ProgramsFor(HttpContext c)
        {
            var a = accounts.Values.FirstOrDefault(x => x.User.ID == Who(c));
            return Programs(c).Where(p => a == null || p.countries.Contains(a.User.Country)).ToList();
        }

        static Device Dev(HttpContext c, string sn)
        {
            if (!devices.TryGetValue(sn, out var v))
                devices[sn] = v = new Device { Serial = sn, Prereg = (string)Seed("seed.json", c)["preregistered"][sn] };
            return v;
        }

        static Place NewPlace(string owner, string name)
        {
            var l = new Place { Owner = owner, Id = ++seq, Info = new DRSLocationInfo { name = name, uuid = Guid.NewGuid().ToString() } };
            places[l.Info.uuid] = l;
            return l;
        }

        static void Attach(Device v, Place l) { v.Place?.Devices.Remove(v); v.Place = l; l?.Devices.Add(v); }

        static void Subscribe(Place l, DRSDRSInfo p)
        {
            l.Info.drsId = p?.id; l.Info.drsName = p?.name; l.Info.drsImageUrl = p?.imageUrl; l.Info.drsPaused = p == null ? (bool?)null : false;
            if (p == null) l.Orders.Clear();
        }

        // One slot per capsule type, once the place has a service, whether or not a machine is in it yet.
        static List<DRSSlotInfo> Slots(HttpContext c, Place l)
        {
            var s = Seed("seed.json", c);
            if (l.Info.drsId == null) return new List<DRSSlotInfo>();
            return s["capsuleTypes"].ToObject<List<DRSCapsuleType>>().Select(t => new DRSSlotInfo { id = l.Id * 100 + t.id, capsuleType = t,
                productDrs = s["products"][t.id.ToString()]?.ToObject<List<DRSProduct>>() ?? new List<DRSProduct>() }).ToList();
        }

        public static async Task<WebApplication> Start(int port, int mqttPort)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = System.AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            var app = builder.Build();
            foreach (var k in JObject.Parse(Text("seed.json"))["loyaltyContacts"].ToObject<List<Loyalty.ContactBaseInfo>>())
                contacts[k.Email] = k;
            app.Use(async (c, next) =>
            {
                await gate.WaitAsync();
                try { await next(); } finally { gate.Release(); }
                Console.WriteLine($"{c.Request.Method} {c.Request.Path}{c.Request.QueryString} {c.Response.StatusCode}");
            });

            // SSO (form posts)
            var sso = app.MapGroup("/sso/bravedor-login/regext");
            sso.MapPost("/login", async (HttpContext c) =>
            {
                var f = await c.Request.ReadFormAsync();
                return J(accounts.TryGetValue(F(f, "username"), out var a) && a.Password != "" && a.Password == F(f, "password") ? Ok(a) : Fail(401, "Wrong mail or password"));
            });
            sso.MapPost("/loginsocial", async (HttpContext c) =>
            {
                var f = await c.Request.ReadFormAsync();
                var mail = F(f, "mail");
                var a = accounts.Values.FirstOrDefault(x => F(f, "socialid") != "" && x.SocialId == F(f, "socialid") && x.SocialType == F(f, "socialtype"));
                return J(a != null ? Ok(a) : mail == "" ? Fail(500, "No mail given") : accounts.ContainsKey(mail) ? Fail(409, "Mail registered without this account") : Fail(404, "Unknown mail"));
            });
            sso.MapPost("/adduser", async (HttpContext c) =>
            {
                var f = await c.Request.ReadFormAsync();
                var mail = F(f, "mail");
                if (!mail.Contains('@')) return J(Fail(400, "Invalid mail"));
                if (accounts.ContainsKey(mail)) return J(Fail(409, "Mail already registered"));
                if (F(f, "password") == "" && F(f, "socialid") == "") return J(Fail(400, "Password required"));
                var u = new SSO.User { ID = Guid.NewGuid().ToString("N"), GivenName = F(f, "givenName"), FamilyName = F(f, "familyName"), FullName = (F(f, "givenName") + " " + F(f, "familyName")).Trim(),
                    Mail = mail, BravedorNickname = F(f, "illynickname"), Country = F(f, "country") };
                accounts[mail] = new Account { User = u, Password = F(f, "password"), SocialType = F(f, "socialtype"), SocialId = F(f, "socialid") };
                contacts[mail] = new Loyalty.ContactBaseInfo { FirstName = u.GivenName, LastName = u.FamilyName, Country = u.Country, Email = mail };
                return J(Ok(accounts[mail]));
            });
            sso.MapPost("/ResetPassword", async (HttpContext c) =>
            {
                var f = await c.Request.ReadFormAsync();
                return J(accounts.ContainsKey(F(f, "mail")) ? new SSO.LoginResponse { Status = new SSO.Status { Code = 200, Message = "Mail sent" } } : Fail(404, "Unknown mail"));
            });

            // Loyalty: the stored contact, its objectives and badges from the seed
            app.MapPost("/loyalty/api/v2.0/Login", async (HttpContext c) =>
            {
                var b = await Body<JObject>(c);
                if (!contacts.TryGetValue((string)b["Email"] ?? "", out var k))
                    return J(new Loyalty.LoginOutputParameters { OperationStatus = new Loyalty.OperationStatus { OperationStatusCode = "01002", OperationStatusMessage = "Contact not found" } });
                var cats = Seed("seed.json", c)["objectiveCategories"].ToObject<List<Loyalty.ObjectiveCategorie>>();
                var objs = cats.SelectMany(x => x.Objectives).ToList();
                k.TotalNoOfObjectives = objs.Count; k.NoOfObtainedObjectives = objs.Count(o => o.Obtained);
                k.NoOfUnlockedObjectives = objs.Count(o => !o.Obtained && o.NoOfBadgesObtained > 0); k.NoOfLockedObjectives = objs.Count(o => !o.Obtained && o.NoOfBadgesObtained == 0);
                k.BenefitTotalValue = objs.Where(o => o.Obtained).Sum(o => o.VoucherValue);
                return J(new Loyalty.LoginOutputParameters { ContactBaseInfo = k, ExtentedContactInfo = new Loyalty.ExtentedContactInfo { ObjectiveCategories = cats },
                    OperationStatus = new Loyalty.OperationStatus { OperationStatusCode = Loyalty.STATUS_CODE_OK, OperationStatusMessage = "OK" } });
            });

            // Recipes feed (F1, F2) and inspiring search (F3), from the seed files
            app.MapGet("/recipes/wps/wcm/connect/{lang}/community/recipes", (HttpContext c) =>
            {
                var s = Seed("recipes.json", c);
                return J(new { status = new RecipesFeed.Status { code = 200, message = "OK" }, app_title = s["app_title"], app_image = s["app_image"],
                    data = s["recipes"].Select((r, i) => new JObject { ["title"] = r["title"], ["recipe-thumbnail-image"] = r["recipe-thumbnail-image"], ["details"] = $"{Base(c)}/recipes/detail/{i}" }) });
            });
            app.MapGet("/recipes/detail/{i:int}", (HttpContext c, int i) =>
            {
                var r = (JArray)Seed("recipes.json", c)["recipes"];
                if (i >= r.Count) return Results.NotFound();
                var d = r[i].ToObject<RecipesFeed.RecipeDetail>();
                d.status = new RecipesFeed.Status { code = 200, message = "OK" };
                return J(d);
            });
            app.MapPost("/locator/locator/v1/inspiring/search", async (HttpContext c) =>
            {
                var b = await Body<JObject>(c);
                var cats = b["filters"]?["categories"]?.ToObject<List<string>>() ?? new List<string>();
                int page = (int?)b["paging"]?["page"] ?? 0, size = (int?)b["paging"]?["page-size"] ?? 10;
                var all = Seed("inspirings.json", c)["inspirings"].ToObject<List<LocatorFeed.Inspiring>>();
                // "homepage" gives the leading item of each category; other filters give the items of those categories.
                var hits = cats.Contains("homepage") ? all.GroupBy(x => x.categories[0].id).Select(g => g.OrderByDescending(x => x.weight).First())
                    : all.Where(x => cats.Count == 0 || x.categories.Any(k => cats.Contains(k.id)));
                return J(new LocatorFeed.SearchResponse { status = new LocatorFeed.Status { code = 200, message = "OK" }, inspirings = hits.OrderByDescending(x => x.weight).Skip(page * size).Take(size).ToList() });
            });
            app.MapGet("/img/{name}", (string name) =>
                new[] { "seed.json", "recipes.json", "inspirings.json" }.Any(f => Text(f).Contains("/img/" + name + "\"")) ? Results.Bytes(png, "image/png") : Results.NotFound());

            // DRS web pages: sign-up and settings, each linking to the service's callback URL
            app.MapGet("/services/ui/{id:int}/{page}", (HttpContext c, int id, string page) =>
            {
                var p = Programs(c).FirstOrDefault(x => x.id == id);
                var q = c.Request.Query;
                var uuid = q["locationUUID"].ToString();
                if (p == null || !places.TryGetValue(uuid, out var l)) return Results.NotFound();
                switch (page)
                {
                    case "register":
                        return Html($"<h1>{p.name}: sign up</h1><a href=\"{p.registrationCallbackUrl}?locationUUID={uuid}\">Confirm</a> <a href=\"{p.registrationCallbackUrl}?locationUUID={uuid}&error_description=cancelled\">Cancel</a>");
                    case "registered":
                        if (q.ContainsKey("error_description")) return Html("Cancelled");
                        Subscribe(l, p);
                        return Html("Signed up");
                    case "settings":
                        return Html($"<h1>{p.name}: settings</h1><a href=\"{p.changeSettingsCallbackUrl}?locationUUID={uuid}&paused={l.Info.drsPaused != true}\">{(l.Info.drsPaused == true ? "Resume" : "Pause")}</a>");
                    case "saved":
                        if (l.Info.drsId == id) l.Info.drsPaused = q["paused"] == "True";
                        return Html("Saved");
                }
                return Results.NotFound();
            });

            // DRS REST API; the user is the bearer value
            var d = app.MapGroup("/services/api/mobile");
            d.AddEndpointFilter(async (ctx, next) => Who(ctx.HttpContext) == null ? J(M(401, "No bearer"), 401) : await next(ctx));
            d.MapGet("/drs", (HttpContext c) => J(ProgramsFor(c)));
            d.MapGet("/drs/{sn}", (HttpContext c) => J(ProgramsFor(c)));
            d.MapGet("/drs/{id:int}/detail", (HttpContext c, int id) => Programs(c).FirstOrDefault(p => p.id == id) is DRSDRSInfo p ? J(p) : Missing("Service"));
            d.MapGet("/device/{sn}", (HttpContext c, string sn) =>
            {
                var v = Dev(c, sn);
                var l = v.Place?.Info;
                return J(new DRSDeviceInfo { serialNumber = sn, macAddress = v.Mac, uuids = v.Uuid == null ? new List<string>() : new List<string> { v.Uuid },
                    drsDeviceModelId = (string)Seed("seed.json", c)["deviceModelId"], registered = l != null, pairedWithAnotherUser = l != null && v.Place.Owner != Who(c),
                    drsId = l?.drsId, drsName = l?.drsName, locationUUID = l?.uuid, locationName = l?.name,
                    preregisteredDrsId = v.Prereg, preregisteredDrsName = Programs(c).FirstOrDefault(p => p.id.ToString() == v.Prereg)?.name });
            });
            d.MapPost("/location/preregisteredDevice", async (HttpContext c) =>
            {
                var b = await Body<DRSPreregisterDevice>(c);
                var v = Dev(c, b.serialNumber);
                var p = Programs(c).FirstOrDefault(x => v.Prereg != null && v.Prereg == b.drsId && x.id.ToString() == b.drsId);
                if (p == null) return Missing("Preregistration");
                var l = NewPlace(Who(c), p.name);
                Subscribe(l, p);
                v.Prereg = null;
                return J(l.Info);
            });
            d.MapPut("/device", async (HttpContext c) =>
            {
                var b = await Body<DRSSetDeviceSerialNumber>(c);
                if (string.IsNullOrEmpty(b.serialNumber)) return J(M(400, "No serial number"), 400);
                var v = Dev(c, b.serialNumber);
                v.Mac = b.macaddress ?? v.Mac; v.Uuid = b.uuid ?? v.Uuid;
                return J(M(200, "OK"));
            });
            d.MapPut("/stock", async (HttpContext c) =>
            {
                var b = await Body<DRSSetStock>(c);
                var l = Own(c, b.locationUUID);
                if (l == null) return Missing("Location");
                foreach (var s in b.capsuleStatusList ?? new List<DRSCapsuleStatus>())
                    l.Stock[s.capsuleType.id] = (b.forceSet ? 0 : l.Stock.GetValueOrDefault(s.capsuleType.id)) + s.capsuleCount;
                return J(M(200, "OK"));
            });
            d.MapPost("/location", async (HttpContext c) =>
            {
                var b = await Body<DRSCreateLocation>(c);
                return string.IsNullOrWhiteSpace(b?.name) ? J(M(400, "No name"), 400) : J(NewPlace(Who(c), b.name).Info);
            });
            d.MapPut("/location/{uuid}", async (HttpContext c, string uuid) =>
            {
                var b = await Body<DRSRenameLocation>(c);
                var l = Own(c, uuid);
                if (l == null) return Missing("Location");
                if (string.IsNullOrWhiteSpace(b?.name)) return J(M(400, "No name"), 400);
                l.Info.name = b.name;
                return J(l.Info);
            });
            d.MapDelete("/location/{uuid}", (HttpContext c, string uuid) =>
            {
                var l = Own(c, uuid);
                if (l == null) return Missing("Location");
                foreach (var v in l.Devices) v.Place = null;
                places.Remove(uuid);
                return J(M(200, "OK"));
            });
            d.MapPost("/location/device", async (HttpContext c) =>
            {
                var b = await Body<DRSRegisterDeviceToLocation>(c);
                var l = Own(c, b.locationUUID);
                if (l == null) return Missing("Location");
                var v = Dev(c, b.serialNumber);
                if (v.Place != null && v.Place != l) return J(M(409, "Device is in another location"), 409);
                Attach(v, l);
                return J(M(200, "OK"));
            });
            d.MapDelete("/location/{uuid}/device/{sn}", (HttpContext c, string uuid, string sn) =>
            {
                var v = Own(c, uuid)?.Devices.FirstOrDefault(x => x.Serial == sn);
                if (v == null) return Missing("Device");
                Attach(v, null);
                return J(M(200, "OK"));
            });
            d.MapDelete("/location/{uuid}/drs/{id:int}", (HttpContext c, string uuid, int id) =>
            {
                var l = Own(c, uuid);
                if (l == null || l.Info.drsId != id) return Missing("Service");
                Subscribe(l, null);
                return J(M(200, "OK"));
            });
            d.MapGet("/location/{uuid}", (HttpContext c, string uuid) => Own(c, uuid) is Place l ? J(l.Info) : Missing("Location"));
            d.MapGet("/location", (HttpContext c) => J(places.Values.Where(l => l.Owner == Who(c)).Select(l => l.Info).ToList()));
            d.MapGet("/location/{uuid}/slotenabled", (HttpContext c, string uuid) =>
                Own(c, uuid) is not Place l ? Missing("Location") : l.Info.drsId == null ? J(M(409, "No service for this location"), 409) : J(Slots(c, l)));
            d.MapGet("/location/{uuid}/devices", (HttpContext c, string uuid) =>
            {
                var l = Own(c, uuid);
                if (l == null) return Missing("Location");
                var s = Seed("seed.json", c);
                return J(l.Devices.Select(v => new DRSDeviceForLocationInfo { macAddress = v.Mac, serialNumber = v.Serial, bravedorModelTypeId = (string)s["deviceModelId"],
                    bravedorModelTypeName = (string)s["deviceModelName"], machineName = (string)s["deviceModelName"], capsuleType = s["capsuleTypes"].ToObject<List<DRSCapsuleType>>(),
                    uuids = v.Uuid == null ? new List<string>() : new List<string> { v.Uuid } }).ToList());
            });
            // Orders: those placed, then one planned order a slot, due when its stock runs out
            d.MapGet("/order/{uuid}", (HttpContext c, string uuid) =>
            {
                var l = Own(c, uuid);
                if (l == null) return Missing("Location");
                var perDay = (int)Seed("seed.json", c)["capsulesPerDay"];
                return J(l.Orders.Concat(Slots(c, l).Select(s => new DRSOrderInfo { slotEnabledId = s.id, capsuleType = s.capsuleType, status = "PLANNED",
                    daysToReplenish = l.Stock.GetValueOrDefault(s.capsuleType.id) / perDay, productDrs = s.productDrs })).ToList());
            });
            d.MapPost("/order", async (HttpContext c) =>
            {
                var b = await Body<DRSCreateOrder>(c);
                var l = Own(c, b.locationUUID);
                var s = l == null ? null : Slots(c, l).FirstOrDefault(x => x.id == b.slotEnabledId);
                if (s == null) return Missing("Slot");
                l.Orders.Add(new DRSOrderInfo { orderId = ++seq, slotEnabledId = s.id, capsuleType = s.capsuleType, status = "ORDERED", productDrs = s.productDrs });
                return J(M(200, "OK"));
            });
            d.MapPut("/mobiledevice", async (HttpContext c) =>
            {
                pushTokens[Who(c)] = (await Body<DRSPushNotificationToken>(c)).token;
                return J(M(200, "OK"));
            });

            // MQTT broker: prints each message published to it
            var broker = new MqttServerFactory().CreateMqttServer(new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(mqttPort).Build());
            broker.InterceptingPublishAsync += e =>
            {
                Console.WriteLine($"mqtt {e.ApplicationMessage.Topic} {e.ApplicationMessage.ConvertPayloadToString()}");
                return Task.CompletedTask;
            };
            await broker.StartAsync();
            app.Lifetime.ApplicationStopping.Register(() => broker.StopAsync().Wait());
            await app.StartAsync();
            Console.WriteLine($"server http://127.0.0.1:{port} mqtt 127.0.0.1:{mqttPort}");
            return app;
        }
    }
}
