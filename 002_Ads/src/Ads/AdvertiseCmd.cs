/*
 * Holds one display record of text fields and a flag, where the constructor turns a string marker
 * into the boolean IsShow.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads;

public class DonateExtension : ViewModelBase
{
    public string Time { get; set; }
    public string Client { get; set; }
    public string Cost { get; set; }
    public string Message { get; set; }
    public string Note { get; set; }
    public bool IsShow { get; set;}

    public DonateExtension(string time, string client, string cost, string message, string note, string isShow)
    {
        Time = time;
        Client = client;
        Cost = cost;
        Message = message;
        Note = note;
        // This is an exact, case-sensitive ordinal match, so any other value gives false, and a
        // null isShow throws.
        if (isShow.Equals("ScytaTa"))
        {
            IsShow = true;
        }
        else
        {
            IsShow = false;
        }
    }
}
