/*
 * Holds an activation code record built from string fields, turning the flag strings into booleans
 * and the month count into an int. The parameterless constructor marks a record as absent instead.
 * ParseCountUser is separate and must be called before the two count integers are filled.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Text;

namespace Ads;

public class CodeActiveExtension
{
    public bool IsExistedCode { get; set; }

    public string Code { get; set; }

    public string CodeExpired { get; set; }

    public string CountUser { get; set; }

    public int CountUserNumber { get; set; }

    public int CountUserMax { get; set; }

    public bool IsDateType { get; set; }

    public string DateExpired { get; set; }

    public int MonthActive { get; set; }

    public bool IsReActive { get; set; }

    public string UserActived { get; set; }

    public string Permission { get; set; }

    /// <summary>
    /// A null isDateType or isReActive throws on Equals, and a non-numeric monthActive throws in
    /// Convert.ToInt32.
    /// </summary>
    public CodeActiveExtension(string code, string codeExpired, string countUser, string isDateType, string dateExpired, string monthActive, string isReActive, string userActived, string permission)
    {
        Code = code;
        CodeExpired = codeExpired;
        CountUser = countUser;
        // Only an exact match sets the flag; any other text, including the same digit with
        // surrounding spaces, gives false.
        if (isDateType.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("MQ==")))) //1
        {
            IsDateType = true;
        }
        else
        {
            IsDateType = false;
        }
        DateExpired = dateExpired;
        MonthActive = Convert.ToInt32(monthActive);
        if (isReActive.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("MQ==")))) //1
        {
            IsReActive = true;
        }
        else
        {
            IsReActive = false;
        }
        UserActived = userActived;
        IsExistedCode = true;
        Permission = permission;
    }

    /// <summary>
    /// Leaves every member except IsExistedCode at its default, so Code, CountUser and the rest are
    /// null.
    /// </summary>
    public CodeActiveExtension()
    {
        IsExistedCode = false;
    }

    /// <summary>
    /// Splits CountUser on '/', so "3/10" gives CountUserNumber 3 and CountUserMax 10. Text without
    /// a slash throws on the second index, and a null CountUser throws on Split.
    /// </summary>
    internal void ParseCountUser()
    {
        string[] array = CountUser.Split('/');
        CountUserNumber = Convert.ToInt32(array[0]);
        CountUserMax = Convert.ToInt32(array[1]);
    }
}
