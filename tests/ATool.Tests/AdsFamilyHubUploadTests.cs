using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Ads;
using AToolAccountService;
using Autodesk.Revit.DB;
using MySql.Data.MySqlClient;
using Xunit;

namespace ATool.Tests
{
    /// <summary>The family hub's upload, menus, users, admin settings and purchase against MariaDB
    /// (tests/db/start-mariadb.sh) and the account server stand-in.</summary>
    [Collection("Account server")]
    public class AdsFamilyHubUploadTests : IDisposable
    {
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "atool-upload-" + Guid.NewGuid().ToString("N"));
        private readonly AccountServer _server = new AccountServer();

        public AdsFamilyHubUploadTests()
        {
            Sql("DELETE FROM menus; DELETE FROM families; DELETE FROM favorites; UPDATE software SET AdminEmails = '', Tags = '';" +
                "INSERT INTO menus VALUES ('m1', 'Doors', 'boss@mail.example', '|me@mail.example;Edit', '', 3, '31/12/2099')," +
                " ('m2', 'Other', 'boss@mail.example', '', '', 3, '31/12/2099');");
            Environment.SetEnvironmentVariable("ATOOL_FAMILY_STORE", Path.Combine(_temp, "store"));
            Environment.SetEnvironmentVariable("ATOOL_SERVER", _server.Url);
            _server.Accounts["me@mail.example"] = new Account { Email = "me@mail.example" };
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATOOL_FAMILY_STORE", null);
            Environment.SetEnvironmentVariable("ATOOL_SERVER", null);
            _server.Dispose();
            if (Directory.Exists(_temp)) Directory.Delete(_temp, true);
        }

        private static void Sql(string sql)
        {
            using (var connection = new MySqlConnection(MySqlAccLib.conncecting))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        private static DataRow Row(string table, string id) =>
            MySqlConnectionLib.GetTable(table).Rows.Cast<DataRow>().Single(r => (string)r["ID"] == id);

        [Theory]
        [InlineData("m1", "|f0|u1")] // the user menu it was uploaded into lists it
        [InlineData(OnlineFamilyLib.MenuAll, "|f0")]
        public void UploadsAFamilyOfTheProjectAwaitingApproval(string menuId, string m1Families)
        {
            Sql("UPDATE menus SET IP = '|f0' WHERE ID = 'm1'");
            var doc = new RevitDocument().Document;
            Directory.CreateDirectory(_temp);
            File.WriteAllText(Path.Combine(_temp, "Door D9.rfa"), "");
            Family family;
            using (var transaction = new Transaction(doc, "load"))
            {
                transaction.Start();
                doc.LoadFamily(Path.Combine(_temp, "Door D9.rfa"), out family);
                transaction.Commit();
            }

            var file = OnlineFamilyLib.ExportFamily(doc, family, Path.Combine(_temp, "upload"));
            Assert.True(OnlineFamilyLib.UploadFamily("u1", "Door D9", "Me", "0.01 Mb", "Doors", "2025", "Studio", "go", menuId, file, null));

            var row = Row("families", "u1");
            Assert.Equal(new[] { "Door D9", "Me", "Doors", "2025", "go", menuId, "0" },
                new[] { "Name", "Owner", "Category", "RevitVersion", "Tag", "MenuIds", "IsApproved" }.Select(c => row[c].ToString()));
            Assert.Equal("Door D9", File.ReadAllText(Path.Combine(_temp, "store", "u1", "u1.rfa")));
            Assert.Equal(m1Families, Row("menus", "m1")["IP"].ToString());
        }

        [Fact]
        public void EditingAFamilySavesItsNameCopyrightAndTags()
        {
            Assert.True(MySqlConnectionLib.AddFamily("f1", "Door", "Me", "1 Mb", "Doors", "2025", "", "go", ""));

            Assert.True(MySqlConnectionLib.UpdateFamily("f1", "Door D1", "Studio", "go, kinh"));

            var row = Row("families", "f1");
            Assert.Equal(new[] { "Door D1", "Studio", "go, kinh" }, new[] { row["Name"], row["Copyright"], row["Tag"] }.Select(v => v.ToString()));
        }

        [Theory]
        [InlineData(null, new[] { "go", "kinh", "g" })]     // a family with no tags yet
        [InlineData("go, kinh", new[] { "g" })]             // a tag inside another tag is still offered
        public void TheTagsToAddAreTheHubTagsTheFamilyLacks(string familyTags, string[] offered)
        {
            var edit = (EditFamilyViewModel)FormatterServices.GetUninitializedObject(typeof(EditFamilyViewModel));
            edit.Tag = familyTags;

            Assert.Equal(offered, new AddTagsViewModel(edit, new List<string> { "go", "kinh", "g" }).AllTags.Select(t => t.TagName));
        }

        [Fact]
        public void SavedMenuUsersSeeTheMenu()
        {
            Assert.True(MySqlConnectionLib.UpdateAdmin("menus", "ID", "m1", "Domain", "|me@mail.example;Edit|new@mail.example;Edit"));

            var menus = MySqlConnectionLib.GetTable("menus");
            Assert.Equal(new[] { "m1" }, OnlineFamilyLib.MenusOfUser(menus, "new@mail.example").Select(r => r["ID"].ToString()));
            var m1 = Row("menus", "m1");
            Assert.Equal("3/3", new FamilyMenuExtension("m1", "Doors", "boss@mail.example", m1["Domain"].ToString(), "", m1["CountUser"].ToString(), "31/12/2099").CountUser);
        }

        [Fact]
        public void ChangingAMenusUserCountSavesIt()
        {
            Assert.True(MySqlConnectionLib.UpdateAdmin("menus", "ID", "m1", "CountUser", "5")); // RenameUserCountWindow

            Assert.Equal("2/5", new MenuManagerViewModel(null).AllMenuesShow.Single(m => m.Id == "m1").CountUser);
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)] // the owner row was deleted: the users are not saved
        public void MenuUsersAreSavedOnlyWithTheirOwner(bool withOwner, bool saved)
        {
            var users = new[] { new UserPermissionExtension("me@mail.example", "Edit") }.ToList();
            if (withOwner) users.Insert(0, new UserPermissionExtension("boss@mail.example"));

            Assert.Equal(saved, OnlineFamilyLib.CheckExistedAdmin(users));
        }

        [Theory]
        [InlineData("me@mail.example", SignInEnum.Success)]
        [InlineData("nobody@mail.example", SignInEnum.AccNotExisted)]
        public void OnlyRegisteredAccountsBecomeMenuUsersOrAdmins(string email, SignInEnum expected)
        {
            Assert.Equal(expected, MySqlAccLib.CheckUserExist(email));
        }

        [Theory]
        [InlineData("Windows", true, "Windows")]
        [InlineData("Other", false, "Doors")] // another menu has that name
        public void RenamesAMenuUnlessTheNameIsTaken(string name, bool renamed, string expected)
        {
            Assert.Equal(renamed, MySqlConnectionLib.EditFolderName(MySqlAccLib.conncecting, "ID", "m1", "Name", name));

            Assert.Equal(expected, Row("menus", "m1")["Name"].ToString());
        }

        [Fact]
        public void SavesTheAdminEmailsAndTheHubTags()
        {
            Assert.True(MySqlConnectionLib.UpdateOnlineFamilyHubAdminTags(MySqlAccLib.conncecting, "ID", "|a@mail.example|b@mail.example", "Tag", "|cua|go"));

            MySqlAccLib.GetSoftWareInfors();
            Assert.Equal(new[] { "a@mail.example", "b@mail.example" }, MySqlAccLib.AllAdminEmails);
            Assert.Equal(new[] { "cua", "go" }, MySqlAccLib.AllTags);
        }

        [Fact]
        public void BuyingAPrivateMenuPricesPlansTimesUsersAndStaysUnpaid()
        {
            var buy = new BuyMenuViewModel(new UserInfoExtension { Email = "me@mail.example" }) { MenuName = "Team", UserCount = 2 };
            buy.SelectedPlan = buy.AllPlans.Last();

            Assert.Equal(new[] { "Gói 3 tháng", "Gói 6 tháng", "Gói 12 tháng" }, buy.AllPlans.Select(p => p.Name));
            Assert.Contains("600000", buy.Info);
            Assert.Equal(2, MySqlConnectionLib.GetTable("menus").Rows.Count); // no menu until it is paid

            var manager = new MenuManagerViewModel(null) { Info = buy.Info }; // paid: the admin pastes the buyer's info
            manager.AddNew();
            var menu = Row("menus", buy.Guid);
            Assert.Equal(new[] { "Team", "me@mail.example", "2" }, new[] { menu["Name"], menu["Owner"], menu["CountUser"] }.Select(v => v.ToString()));
            Assert.Equal(DateTimeUtils.Today.AddMonths(12), DateTimeUtils.ParseDate(menu["Date"].ToString()));
        }
    }
}
