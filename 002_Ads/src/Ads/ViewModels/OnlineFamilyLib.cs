using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>
    /// The family hub's rules over the rows of MySqlConnectionLib: which menus a user sees, which families a menu
    /// shows, version/tag/search filters (accent-insensitive), order and pages; and the family files of the store.
    /// </summary>
    public static class OnlineFamilyLib
    {
        public const string MenuAll = "menu_all";
        public const string MenuFavorite = "menu_favorite";
        public const string MenuPersonal = "menu_personal";
        public const string MenuAdmin = "menu_admin";

        /// <summary>The hub's owner, who is an admin besides the admin e-mails (OnlineFamilyHubWindow).</summary>
        public const string HubOwner = "hub.owner@mail.example";

        /// <summary>The file store of family files and images (&lt;id&gt;/&lt;id&gt;.rfa, .png): the environment variable
        /// ATOOL_FAMILY_STORE, else the folder FamilyStore beside Ads.dll (the stand-in, stubs/FamilyStore).</summary>
        public static string FamilyStore
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable("ATOOL_FAMILY_STORE");
                return string.IsNullOrWhiteSpace(setting)
                    ? Path.Combine(Path.GetDirectoryName(typeof(OnlineFamilyLib).Assembly.Location) ?? "", "FamilyStore")
                    : setting.Trim();
            }
        }

        /// <summary>The legend's parameter search calls the accent remover by this name.</summary>
        public static string NormalizeText(string text) => RemoveAccents(text);

        public static string RemoveAccents(string text)
        {
            var decomposed = (text ?? "").Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD);
            return new string(decomposed.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray())
                .Normalize(NormalizationForm.FormC);
        }

        /// <summary>The menu's users "|email;permission|..." as (email, permission).</summary>
        public static Dictionary<string, string> MenuUsers(string domain)
        {
            var users = new Dictionary<string, string>();
            foreach (var item in (domain ?? "").Split('|').Select(e => e.Split(';')).Where(e => e.Length == 2 && e[0].Length > 0))
            {
                users[item[0]] = item[1];
            }
            return users;
        }

        public static bool IsAdmin(string email, IEnumerable<string> adminEmails)
        {
            return email == HubOwner || adminEmails.Contains(email);
        }

        /// <summary>The user menus that the user owns or is one of the users of.</summary>
        public static List<DataRow> MenusOfUser(DataTable menus, string email)
        {
            return menus.Rows.Cast<DataRow>()
                .Where(m => m["Owner"].ToString() == email || MenuUsers(m["Domain"].ToString()).ContainsKey(email))
                .ToList();
        }

        /// <summary>The families a menu shows: all approved ones, the user's favourites, the user's own uploads, those
        /// awaiting approval (admins only), or a user menu's own families while it has not expired.</summary>
        public static List<DataRow> FamiliesOfMenu(DataTable families, string menuId, DataTable menus, string email, string userName,
            ICollection<string> favoriteIds, bool isAdmin, DateTime today)
        {
            var rows = families.Rows.Cast<DataRow>();
            switch (menuId)
            {
                case MenuAll:
                    return rows.Where(f => f["IsApproved"].ToString() == "1").ToList();
                case MenuFavorite:
                    return rows.Where(f => favoriteIds.Contains(f["ID"].ToString())).ToList();
                case MenuPersonal:
                    return rows.Where(f => f["Owner"].ToString() == userName).ToList();
                case MenuAdmin:
                    return isAdmin ? rows.Where(f => f["IsApproved"].ToString() != "1").ToList() : new List<DataRow>();
            }
            var menu = MenusOfUser(menus, email).FirstOrDefault(m => m["ID"].ToString() == menuId);
            if (menu == null || DateTimeUtils.ParseDate(menu["Date"].ToString()) < today)
            {
                return new List<DataRow>();
            }
            var ids = menu["IP"].ToString().Split('|');
            return rows.Where(f => ids.Contains(f["ID"].ToString())).ToList();
        }

        /// <summary>The families of the checked Revit versions, carrying one of the checked tags (any when none is
        /// checked), whose name, tag or category holds the search text (accents and case ignored).</summary>
        public static List<DataRow> Filter(IEnumerable<DataRow> families, ICollection<string> versions, ICollection<string> tags, string search)
        {
            var text = RemoveAccents(search).Trim().ToLowerInvariant();
            return families.Where(f => versions.Contains(f["RevitVersion"].ToString()))
                .Where(f => tags.Count == 0 || f["Tag"].ToString().Split(',').Select(t => t.Trim()).Any(tags.Contains))
                .Where(f => text.Length == 0 || new[] { "Name", "Tag", "Category" }
                    .Any(c => RemoveAccents(f[c].ToString()).ToLowerInvariant().Contains(text)))
                .ToList();
        }

        /// <summary>Order: "Download" (most downloaded first), "Like" (most liked first), else by name.</summary>
        public static List<DataRow> Order(IEnumerable<DataRow> families, string orderBy)
        {
            switch (orderBy)
            {
                case "Download":
                    return families.OrderByDescending(f => Convert.ToInt32(f["CountDown"])).ToList();
                case "Like":
                    return families.OrderByDescending(f => Convert.ToInt32(f["CountLike"])).ToList();
                default:
                    return families.OrderBy(f => f["Name"].ToString(), System.StringComparer.CurrentCultureIgnoreCase).ToList();
            }
        }

        public static int PageCount(int familyCount)
        {
            return Math.Max(1, (familyCount + PageExtension.Count - 1) / PageExtension.Count);
        }

        /// <summary>The families of one page (PageExtension.StartItem on, PageExtension.Count of them).</summary>
        public static List<DataRow> Page(IEnumerable<DataRow> families, PageExtension page)
        {
            return families.Skip((int)page.StartItem).Take(PageExtension.Count).ToList();
        }

        /// <summary>Whether a menu's user list still holds its owner (the read-only first row of EditUserMenuViewModels).</summary>
        public static bool CheckExistedAdmin(List<UserPermissionExtension> users)
        {
            return users.Any(u => u.IsReadOnly);
        }

        /// <summary>Saves a family of the project as a family file in the folder given (what is uploaded).</summary>
        public static string ExportFamily(Document doc, Family family, string folder)
        {
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, family.Name + ".rfa");
            var familyDoc = doc.EditFamily(family);
            familyDoc.SaveAs(path, new SaveAsOptions { OverwriteExistingFile = true });
            familyDoc.Close(false);
            return path;
        }

        /// <summary>Uploads a family: its file and image into the store (&lt;id&gt;/&lt;id&gt;.rfa, .png) and its row, awaiting
        /// approval, and adds it to the families of the user menu it was uploaded into.</summary>
        public static bool UploadFamily(string id, string name, string owner, string size, string category, string revitVersion,
            string copyright, string tag, string menuIds, string familyPath, string imagePath)
        {
            var folder = Path.Combine(FamilyStore, id);
            Directory.CreateDirectory(folder);
            File.Copy(familyPath, Path.Combine(folder, id + ".rfa"), true);
            if (File.Exists(imagePath)) File.Copy(imagePath, Path.Combine(folder, id + ".png"), true);
            if (!MySqlConnectionLib.AddFamily(id, name, owner, size, category, revitVersion, copyright, tag, menuIds)) return false;
            var menu = MySqlConnectionLib.GetTable("menus").Rows.Cast<DataRow>().FirstOrDefault(m => m["ID"].ToString() == menuIds);
            return menu == null || MySqlConnectionLib.UpdateMenuFamilies(menuIds, menu["IP"].ToString().Split('|').Where(i => i != "").Append(id));
        }

        /// <summary>Copies a family's file from the store to the file given and counts the download.</summary>
        public static string SaveFamily(string familyId, string fileName)
        {
            File.Copy(Path.Combine(FamilyStore, familyId, familyId + ".rfa"), fileName, true);
            MySqlConnectionLib.AddCount(familyId, "CountDown");
            return fileName;
        }

        /// <summary>Loads a family of the store into the project under its name and counts the download.</summary>
        public static Family LoadIntoProject(Document doc, string familyId, string familyName)
        {
            var folder = Path.Combine(Path.GetTempPath(), "ATool", familyId);
            Directory.CreateDirectory(folder);
            var file = SaveFamily(familyId, Path.Combine(folder, familyName + ".rfa"));
            using (var transaction = new Transaction(doc, "ATool - Load family"))
            {
                transaction.Start();
                doc.LoadFamily(file, out Family family);
                transaction.Commit();
                return family;
            }
        }
    }
}
