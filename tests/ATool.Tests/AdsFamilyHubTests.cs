using System;
using System.Data;
using System.IO;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using MySql.Data.MySqlClient;
using Xunit;

namespace ATool.Tests
{
    /// <summary>The family hub against MariaDB (tests/db/start-mariadb.sh) with rows each test inserts.</summary>
    public class AdsFamilyHubTests : IDisposable
    {
        private const string Me = "me@mail.example";
        private readonly string _store = Path.Combine(Path.GetTempPath(), "atool-store-" + Guid.NewGuid().ToString("N"));

        public AdsFamilyHubTests()
        {
            Sql("DELETE FROM menus; DELETE FROM families; DELETE FROM favorites;" +
                "INSERT INTO menus VALUES ('m1', 'Doors', 'boss@mail.example', '|me@mail.example;Edit', '|f1|f3', 5, '31/12/2099')," +
                " ('m2', 'Other', 'boss@mail.example', '|you@mail.example;Edit', '|f1', 5, '31/12/2099')," +
                " ('m3', 'Old', 'me@mail.example', '', '|f1', 5, '01/01/2000');" +
                "INSERT INTO families VALUES ('f1', 'Cửa đi D1', 'Ann', '1 MB', 'Doors', '2024', '', 'cua, go', '', 0, 0, 0, '1')," +
                " ('f2', 'Window W1', 'Me', '1 MB', 'Windows', '2025', '', 'kinh', '', 0, 0, 0, '1')," +
                " ('f3', 'Door D2', 'Ann', '1 MB', 'Doors', '2025', '', 'go', '', 0, 0, 0, '0');");
            Environment.SetEnvironmentVariable("ATOOL_FAMILY_STORE", _store);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATOOL_FAMILY_STORE", null);
            if (Directory.Exists(_store)) Directory.Delete(_store, true);
        }

        private static void Sql(string sql)
        {
            using (var connection = new MySqlConnection(MySqlAccLib.conncecting))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        private static int Count(string familyId, string column) =>
            Convert.ToInt32(MySqlConnectionLib.GetTable("families").Rows.Cast<DataRow>().Single(r => (string)r["ID"] == familyId)[column]);

        private static string[] Ids(System.Collections.Generic.IEnumerable<DataRow> rows) => rows.Select(r => r["ID"].ToString()).ToArray();

        [Fact]
        public void ListsTheUsersMenusAndTheirFamiliesFilteredAndPaged()
        {
            var menus = MySqlConnectionLib.GetTable("menus");
            var families = MySqlConnectionLib.GetTable("families");

            Assert.Equal(new[] { "m1", "m3" }, Ids(OnlineFamilyLib.MenusOfUser(menus, Me)));
            var doors = OnlineFamilyLib.FamiliesOfMenu(families, "m1", menus, Me, "Me", new string[0], false, DateTime.Today);
            Assert.Equal(new[] { "f1", "f3" }, Ids(doors));
            Assert.Equal(new[] { "f1" }, Ids(OnlineFamilyLib.Filter(doors, new[] { "2024" }, new string[0], "")));
            Assert.Equal(new[] { "f3" }, Ids(OnlineFamilyLib.Filter(doors, new[] { "2024", "2025" }, new[] { "go" }, "d2")));
            Assert.Equal(new[] { "f1" }, Ids(OnlineFamilyLib.Filter(doors, new[] { "2024", "2025" }, new string[0], "cua di")));

            var count = PageExtension.Count;
            PageExtension.Count = 1;
            try
            {
                Assert.Equal(2, OnlineFamilyLib.PageCount(doors.Count));
                Assert.Equal(new[] { "f3" }, Ids(OnlineFamilyLib.Page(OnlineFamilyLib.Order(doors, "Name"), new PageExtension(2))));
            }
            finally
            {
                PageExtension.Count = count;
            }
        }

        [Theory]
        [InlineData("m2", false, new string[0])] // a menu the user is not one of the e-mails of
        [InlineData("m3", false, new string[0])] // an expired menu
        [InlineData(OnlineFamilyLib.MenuAll, false, new[] { "f1", "f2" })]
        [InlineData(OnlineFamilyLib.MenuPersonal, false, new[] { "f2" })]
        [InlineData(OnlineFamilyLib.MenuFavorite, false, new[] { "f2" })]
        [InlineData(OnlineFamilyLib.MenuAdmin, false, new string[0])]
        [InlineData(OnlineFamilyLib.MenuAdmin, true, new[] { "f3" })]
        public void AMenuShowsOnlyTheFamiliesItsRulesAllow(string menuId, bool isAdmin, string[] expected)
        {
            var shown = OnlineFamilyLib.FamiliesOfMenu(MySqlConnectionLib.GetTable("families"), menuId, MySqlConnectionLib.GetTable("menus"),
                Me, "Me", new[] { "f2" }, isAdmin, DateTime.Today);

            Assert.Equal(expected, Ids(shown));
        }

        [Fact]
        public void DownloadWritesTheFamilyFileAndCountsIt()
        {
            Directory.CreateDirectory(Path.Combine(_store, "f1"));
            File.WriteAllText(Path.Combine(_store, "f1", "f1.rfa"), "family f1");
            var target = Path.Combine(_store, "Cửa đi D1.rfa");

            OnlineFamilyLib.SaveFamily("f1", target);

            Assert.Equal("family f1", File.ReadAllText(target));
            Assert.Equal(1, Count("f1", "CountDown"));
        }

        [Fact]
        public void LoadsTheFamilyIntoTheProject()
        {
            Directory.CreateDirectory(Path.Combine(_store, "f2"));
            File.WriteAllText(Path.Combine(_store, "f2", "f2.rfa"), "family f2");
            var revit = new RevitDocument();

            var family = OnlineFamilyLib.LoadIntoProject(revit.Document, "f2", "Window W1");

            Assert.Equal("Window W1", revit.Document.GetElement(family.Id).Name);
        }

        [Fact]
        public void AFavouriteCountsOncePerUser()
        {
            Assert.True(MySqlConnectionLib.ToggleFavorite(Me, "f1"));
            Assert.True(MySqlConnectionLib.ToggleFavorite("you@mail.example", "f1"));
            Assert.Equal(2, Count("f1", "CountLike"));

            Assert.False(MySqlConnectionLib.ToggleFavorite(Me, "f1"));
            Assert.Equal(1, Count("f1", "CountLike"));
            Assert.Empty(MySqlConnectionLib.GetFavoriteIds(Me));
        }
    }
}
