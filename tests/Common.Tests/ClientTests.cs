// Drives GALVEFEN.Bravedor.Common's own clients (SSO through LoginService, DRS, Loyalty, RecipesFeed, LocatorFeed) against
// the backend stand-in, started in-process on free loopback ports with BRAVEDOR_SERVER pointing at it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.Services;
using Xunit;
using DRSApi = GALVEFEN.Bravedor.Common.DRS.DRS;

namespace Common.Tests
{
    class TestLog : ILogService
    {
        public bool EnableTrace { get; set; }
        public string LogFullPath => "";
        public Task<bool> Trace(string content) => Task.FromResult(true);
        public Task<bool> Trace(string fmt, params string[] args) => Task.FromResult(true);
        public Task<List<string>> GetTrace(DateTime? dateFrom = null, DateTime? dateTo = null) => Task.FromResult(new List<string>());
        public void Clear() { }
    }

    public class ClientTests
    {
        internal static readonly Lazy<bool> server = new Lazy<bool>(() =>
        {
            int Free() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); var p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }
            var port = Free();
            Bravedor.Server.Program.Start(port, Free()).GetAwaiter().GetResult();
            // Read by the Common clients' base URLs when each client class is first used, so it must be set before.
            Environment.SetEnvironmentVariable("BRAVEDOR_SERVER", $"http://127.0.0.1:{port}");
            ServiceManager.RegisterService<ILogService>(null, new TestLog());
            return true;
        });

        public ClientTests() { _ = server.Value; }

        static async Task<SSO.RegisterResponse> Register(string mail, string password) =>
            await new LoginService().Register("Ann", "Lee", mail, "AnnLee1", password, "IT", false, false, null, null, "en");

        [Fact]
        public async Task LoginAfterSignUpRefusesWrongPasswordAndAcceptsRightOne()
        {
            var login = new LoginService();
            var mail = Guid.NewGuid().ToString("N") + "@mail.example";
            Assert.NotEqual(200, (await login.Login(mail, "secret1")).Status.Code);
            var reg = await Register(mail, "secret1");
            Assert.Equal(200, reg.Status.Code);
            Assert.NotEqual(200, (await Register(mail, "other")).Status.Code);
            var wrong = await login.Login(mail, "secret2");
            Assert.False(wrong.Logged);
            Assert.NotEqual(200, wrong.Status.Code);
            var right = await login.Login(mail, "secret1");
            Assert.Equal(200, right.Status.Code);
            Assert.Equal(reg.User.ID, right.User.ID);
            Assert.Equal("Lee", right.User.FamilyName);
            Assert.Equal(200, (await login.ResetPassword(mail, "en")).Status.Code);
            Assert.NotEqual(200, (await login.ResetPassword("x" + mail, "en")).Status.Code);
        }

        [Fact]
        public async Task DRSPlaceIsCreatedListedRenamedAndDeletedPerUser()
        {
            var me = (await Register(Guid.NewGuid().ToString("N") + "@mail.example", "pw")).User.ID;
            var created = await DRSApi.CreateLocation(me, "Kitchen");
            Assert.True(created.HasValue);
            var list = await DRSApi.GetAllLocation(me);
            Assert.Equal("Kitchen", list.Value.Single().name);
            Assert.Equal(created.Value.uuid, list.Value.Single().uuid);
            Assert.Empty((await DRSApi.GetAllLocation("someone-else")).Value);
            Assert.Equal("Office", (await DRSApi.RenameLocation(me, created.Value.uuid, "Office")).Value.name);
            Assert.Equal(HttpStatusCode.Conflict, (await DRSApi.GetSlotEnabledForLocation(me, created.Value.uuid)).HTTPStatusCode);
            Assert.False((await DRSApi.DeleteLocation(me, created.Value.uuid)).HasError);
            Assert.Equal(HttpStatusCode.NotFound, (await DRSApi.GetLocation(me, created.Value.uuid)).HTTPStatusCode);
        }

        [Fact]
        public async Task FeedsAndLoyaltyAreReadFromTheServer()
        {
            RecipesFeed.ResetCache();
            var recipes = await RecipesFeed.ReadFeed("https://www.coffee-recipes.example/wps/wcm/connect/{0}/community/recipes?subtype=json", "en", null);
            Assert.Equal(3, recipes.RecipeList.Count);
            Assert.False(string.IsNullOrEmpty(recipes.RecipeList[1].Instructions));
            LocatorFeed.ResetCache();
            var categories = await LocatorFeed.ReadFeed("en", "https://www.coffee-locator.example/locator/v1/inspiring/search");
            Assert.Equal(new[] { "origins", "brewing" }, categories.Select(c => c.Id));
            Assert.Equal(2, categories[1].News.Count);
            var bytes = await RestAPI.GetRequestAsync(categories[0].News[0].ImageURL);
            Assert.Equal(0x89, bytes[0]);
            var contact = await Loyalty.Login("TEST.USER@MAIL.EXAMPLE", "0000000000000", "it-IT", 'C');
            Assert.Equal(Loyalty.STATUS_CODE_OK, contact.OperationStatus.OperationStatusCode);
            Assert.Equal(3, contact.ContactBaseInfo.TotalNoOfObjectives);
        }
    }
}
