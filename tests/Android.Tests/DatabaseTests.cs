using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.Data;
using Xunit;

namespace Android.Tests
{
	public class DatabaseTests : IAsyncLifetime
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "android-tests-" + Guid.NewGuid().ToString("N"));
		IDatabase db;

		public async Task InitializeAsync()
		{
			Directory.CreateDirectory(dir);
			db = new AndroidDatabaseFactoryService().CreateInstance();
			// A rooted name makes Path.Combine ignore the personal folder, so the file is dir/app.db.
			await db.OpenAsync(Path.Combine(dir, "app"));
		}

		public async Task DisposeAsync() { await db.CloseAsync(); Directory.Delete(dir, true); }

		static User NewUser(int id, string name) => new User { UserID = id, GivenName = name };

		[Fact]
		public async Task StoresFindsUpdatesAndDeletesByPrimaryKey()
		{
			await User.CreateTableAsync(db);
			Assert.True(File.Exists(Path.Combine(dir, "app.db")));
			Assert.Equal(1, await NewUser(1, "Ann").InsertAsync(db));
			Assert.Equal(1, await NewUser(2, "Bob").InsertAsync(db));
			Assert.Equal("Bob", (await User.GetAsync(db, 2)).GivenName);
			Assert.Null(await User.GetAsync(db, 3));

			// The save path the app uses: update first, insert only when no row matched.
			var bob = NewUser(2, "Robert");
			Assert.Equal(1, await bob.InsertOrUpdateAsync(db));
			Assert.Equal("Robert", (await User.GetAsync(db, 2)).GivenName);
			Assert.Equal("Ann", (await User.GetAsync(db, 1)).GivenName);
			Assert.Equal(1, await NewUser(3, "Cy").InsertOrUpdateAsync(db));

			Assert.Equal(1, await bob.DeleteAsync(db));
			Assert.Null(await User.GetAsync(db, 2));
			Assert.Equal(new[] { 1, 3 }, (await User.TableAsync(db)).Select(u => u.UserID).OrderBy(i => i));
		}

		[Fact]
		public async Task PrimaryKeyIsUniqueAndAutoIncrementAssignsIds()
		{
			await User.CreateTableAsync(db);
			await NewUser(1, "Ann").InsertAsync(db);
			await Assert.ThrowsAnyAsync<Exception>(() => NewUser(1, "Twin").InsertAsync(db));

			await Recipe.CreateTableAsync(db);
			var a = new Recipe { Name = "a" }; var b = new Recipe { Name = "b" };
			await a.InsertAsync(db); await b.InsertAsync(db);
			Assert.True(a.RecipeID > 0 && b.RecipeID > a.RecipeID);
			Assert.Equal("b", (await db.GetAsync<Recipe>(b.RecipeID)).Name);
		}

		[Fact]
		public async Task QueryWhereNarrowsAndLeavesTheEarlierQueryUnchanged()
		{
			await User.CreateTableAsync(db);
			foreach (var u in new[] { NewUser(1, "Ann"), NewUser(2, "Bob"), NewUser(3, "Ann") }) await u.InsertAsync(db);
			var all = await User.GetQueryAsync(db);
			var anns = await all.Where(u => u.GivenName == "Ann");
			var ann3 = await anns.Where(u => u.UserID > 1);
			Assert.Equal(new[] { 1, 3 }, anns.Select(u => u.UserID).OrderBy(i => i));
			Assert.Equal(3, Assert.Single(ann3).UserID);
			Assert.Equal(3, all.Count());
		}
	}
}
