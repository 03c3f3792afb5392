/*
 * Holds one business license record built from strings: a "used/max" user count, an expiry date
 * and a '|'-joined list of member emails. These are parsed into integers, a DateTime and a list.
 * The main constructor also sets a localised Status by comparing today with the expiry. The
 * parameterless one marks the record as absent and leaves every other member at its default, so
 * AllEmails stays null there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;

namespace Ads;

public class BusinessInfoExtension
{
    public string ID { get; set; }

    public string EmailAdmin { get; set; }

    public string UserCount { get; set; }

    public int UserCountMax { get; set; }

    public int UserCountNumber { get; set; }

    public string DateExpired { get; set; }

    public DateTime DateTimeExpired { get; set; }

    public string AllUsers { get; set; }

    public List<string> AllEmails { get; set; }

    public bool IsExisted { get; set; }

    public string Status { get; set; }

    public BusinessInfoExtension(string emailAdmin, string userCount, string dateExpired, string allUsers, string? id = null)
    {
        // A null id leaves ID null.
        if (id != null)
        {
            ID = id;
        }
        EmailAdmin = emailAdmin;
        UserCount = userCount;
        // Example: "4/20" gives UserCountNumber 4 and UserCountMax 20; text without '/' throws on
        // list[1].
        List<string> list = UserCount.Split('/').ToList();
        UserCountNumber = Convert.ToInt32(list[0]);
        UserCountMax = Convert.ToInt32(list[1]);
        DateExpired = dateExpired;
        DateTimeExpired = DateTimeUtils.ParseDate(DateExpired);
        AllUsers = allUsers;
        if (!string.IsNullOrEmpty(AllUsers))
        {
            // Empty pieces are removed next, so "a|b|" yields the two entries "a" and "b".
            AllEmails = AllUsers.Split('|').ToList();
            if (AllEmails.Any())
            {
                AllEmails.RemoveAll(string.IsNullOrEmpty);
            }
        }
        else
        {
            AllEmails = new List<string>();
        }
        // Only the date part of today is compared, so a record whose expiry falls on today's date
        // still counts as in date.
        DateTime date = DateTimeUtils.Today.Date;
        // the status of a business still in date (the business window saves the theme as licensed), else of an expired one (LoadTheme refuses it).
        if (date <= DateTimeExpired)
        {
            Status = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QkJCMQ==")));
        }
        else
        {
            Status = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QkJCMg==")));
        }
        IsExisted = true;
    }

    public BusinessInfoExtension()
    {
        IsExisted = false;
    }
}
