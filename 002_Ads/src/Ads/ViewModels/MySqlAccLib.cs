using System;
using MySql.Data.MySqlClient;

namespace Ads
{
    /// <summary>
    /// The family hub's MySQL database. The connection string is the environment variable ATOOL_MYSQL, else the
    /// database atool_hub on this machine (tests/db/start-mariadb.sh makes it, with the schema
    /// Resources/FamilyHub/schema.sql).
    /// </summary>
    public static class MySqlAccLib
    {
        public static string conncecting
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable("ATOOL_MYSQL");
                return string.IsNullOrWhiteSpace(setting)
                    ? "server=127.0.0.1;port=3306;database=atool_hub;uid=atool;pwd=atool;SslMode=None;CharSet=utf8mb4"
                    : setting.Trim();
            }
        }

        /// <summary>The hub's admin e-mails, read by GetSoftWareInfors.</summary>
        public static List<string> AllAdminEmails { get; private set; } = new List<string>();

        /// <summary>The hub's tags, read by GetSoftWareInfors.</summary>
        public static List<string> AllTags { get; private set; } = new List<string>();

        /// <summary>Reads the hub's settings (admin e-mails and tags, each "a|b|c") from the table software.</summary>
        public static void GetSoftWareInfors()
        {
            using (var connection = new MySqlConnection(conncecting))
            {
                connection.Open();
                using (var cmd = new MySqlCommand("SELECT AdminEmails, Tags FROM software WHERE ID = 1", connection))
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        AllAdminEmails = Split(reader["AdminEmails"].ToString());
                        AllTags = Split(reader["Tags"].ToString());
                    }
                }
            }
        }

        /// <summary>Whether an account of this e-mail exists on the account service (HttpAccUtils).</summary>
        public static SignInEnum CheckUserExist(string email)
        {
            return string.IsNullOrEmpty(HttpAccUtils.GetAccountInfo(email, InfoEnum.Email)) ? SignInEnum.AccNotExisted : SignInEnum.Success;
        }

        private static List<string> Split(string text)
        {
            return text.Split('|').Select(t => t.Trim()).Where(t => t.Length > 0).Distinct().ToList();
        }
    }
}
