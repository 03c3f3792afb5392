using System;
using System.Collections.ObjectModel;
using System.Data;
using MySql.Data.MySqlClient;

namespace Ads
{
    /// <summary>
    /// The family hub's tables (Resources/FamilyHub/schema.sql): menus (ID, Name, Owner, Domain = users
    /// "|email;permission", IP = family ids "|id", CountUser = most users, Date = expiry "dd/MM/yyyy"),
    /// families, favorites (one row per user and family).
    /// </summary>
    public static class MySqlConnectionLib
    {
        public static string queryall = "SELECT * FROM menus";

        /// <summary>Creates the menu table where the database has none yet.</summary>
        public static void CreateMenuTable(MySqlConnection connection, ObservableCollection<FamilyMenuExtension> allMenus)
        {
            Execute(connection, "CREATE TABLE IF NOT EXISTS menus (ID VARCHAR(64) NOT NULL PRIMARY KEY, Name VARCHAR(255) NOT NULL, " +
                                "Owner VARCHAR(255) NOT NULL, Domain TEXT NOT NULL, IP TEXT NOT NULL, CountUser INT NOT NULL DEFAULT 1, " +
                                "Date VARCHAR(32) NOT NULL) DEFAULT CHARSET = utf8mb4");
        }

        public static bool AddMenu(string id, string name, string owner, string domain, string ip, int countUser, string date)
        {
            return Run("INSERT INTO menus (ID, Name, Owner, Domain, IP, CountUser, Date) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                id, name, owner, domain, ip, countUser, date) == 1;
        }

        public static bool RemoveMenu(IEnumerable<FamilyMenuExtension> menus)
        {
            return menus.All(m => Run("DELETE FROM menus WHERE ID = @p0", m.Id) == 1);
        }

        /// <summary>All rows of a table (menus, families).</summary>
        public static DataTable GetTable(string table)
        {
            using (var connection = new MySqlConnection(MySqlAccLib.conncecting))
            using (var adapter = new MySqlDataAdapter("SELECT * FROM " + table, connection))
            {
                var data = new DataTable(table);
                adapter.Fill(data);
                return data;
            }
        }

        /// <summary>The ids of the families a user has marked as favourite.</summary>
        public static List<string> GetFavoriteIds(string email)
        {
            using (var connection = new MySqlConnection(MySqlAccLib.conncecting))
            using (var adapter = new MySqlDataAdapter("SELECT FamilyId FROM favorites WHERE Email = @p0", connection))
            {
                adapter.SelectCommand.Parameters.AddWithValue("@p0", email);
                var data = new DataTable();
                adapter.Fill(data);
                return data.Rows.Cast<DataRow>().Select(r => r["FamilyId"].ToString()).ToList();
            }
        }

        /// <summary>Marks or unmarks a family as the user's favourite; the family's CountLike becomes the number of users
        /// who mark it. Answers whether it is now a favourite.</summary>
        public static bool ToggleFavorite(string email, string familyId)
        {
            bool added = Run("INSERT IGNORE INTO favorites (Email, FamilyId) VALUES (@p0, @p1)", email, familyId) == 1;
            if (!added)
            {
                Run("DELETE FROM favorites WHERE Email = @p0 AND FamilyId = @p1", email, familyId);
            }
            Run("UPDATE families SET CountLike = (SELECT COUNT(*) FROM favorites WHERE FamilyId = @p0) WHERE ID = @p0", familyId);
            return added;
        }

        /// <summary>Adds one to a family's counter (CountDown, CountShare).</summary>
        public static void AddCount(string familyId, string column)
        {
            Run("UPDATE families SET " + column + " = " + column + " + 1 WHERE ID = @p0", familyId);
        }

        public static bool ApproveFamily(string familyId)
        {
            return Run("UPDATE families SET IsApproved = '1' WHERE ID = @p0", familyId) == 1;
        }

        public static bool RemoveFamily(string familyId)
        {
            Run("DELETE FROM favorites WHERE FamilyId = @p0", familyId);
            return Run("DELETE FROM families WHERE ID = @p0", familyId) == 1;
        }

        /// <summary>Writes a menu's family ids ("|id|id").</summary>
        public static bool UpdateMenuFamilies(string menuId, IEnumerable<string> familyIds)
        {
            return Run("UPDATE menus SET IP = @p0 WHERE ID = @p1", string.Concat(familyIds.Select(i => "|" + i)), menuId) == 1;
        }

        /// <summary>Renames a menu (RenameMenuWindow): refused when another menu has that name already.</summary>
        public static bool EditFolderName(string connectionString, string keyColumn, string id, string column, string name)
        {
            using (var connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                using (var cmd = new MySqlCommand("SELECT COUNT(*) FROM menus WHERE " + column + " = @p0 AND " + keyColumn + " <> @p1", connection))
                {
                    cmd.Parameters.AddWithValue("@p0", name);
                    cmd.Parameters.AddWithValue("@p1", id);
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0) return false;
                }
                return Execute(connection, "UPDATE menus SET " + column + " = @p0 WHERE " + keyColumn + " = @p1", name, id) == 1;
            }
        }

        /// <summary>Writes one column of a row (EditUserMenuViewModels: a menu's users "|email;permission").</summary>
        public static bool UpdateAdmin(string table, string keyColumn, string id, string column, string value)
        {
            return Run("UPDATE " + table + " SET " + column + " = @p0 WHERE " + keyColumn + " = @p1", value, id) == 1;
        }

        /// <summary>Saves the hub's admin e-mails and tags ("|a|b") in its settings row (SettingOnlineFamilyHubWindow).</summary>
        public static bool UpdateOnlineFamilyHubAdminTags(string connectionString, string keyColumn, string emails, string tagColumn, string tags)
        {
            using (var connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                Execute(connection, "UPDATE software SET AdminEmails = @p0, Tags = @p1 WHERE " + keyColumn + " = 1", emails, tags);
                return true;
            }
        }

        /// <summary>Adds an uploaded family, awaiting approval.</summary>
        public static bool AddFamily(string id, string name, string owner, string size, string category, string revitVersion,
            string copyright, string tag, string menuIds)
        {
            return Run("INSERT INTO families (ID, Name, Owner, Size, Category, RevitVersion, Copyright, Tag, MenuIds, IsApproved) " +
                       "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, '0')",
                id, name, owner, size, category, revitVersion, copyright, tag, menuIds) == 1;
        }

        /// <summary>Writes a family's name, copyright and tags (EditFamilyWindow).</summary>
        public static bool UpdateFamily(string id, string name, string copyright, string tag)
        {
            return Run("UPDATE families SET Name = @p0, Copyright = @p1, Tag = @p2 WHERE ID = @p3", name, copyright, tag, id) == 1;
        }

        private static int Run(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(MySqlAccLib.conncecting))
            {
                connection.Open();
                return Execute(connection, sql, values);
            }
        }

        private static int Execute(MySqlConnection connection, string sql, params object[] values)
        {
            using (var cmd = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
