namespace Ads;

/// <summary>The property names and the window-title key the rename rows and windows use.</summary>
public static class Base64Encoding
{
    public const string _Number = "Number";
    public const string _NewNumber = "NewNumber";
    public const string _Name = "Name";
    public const string _NewName = "NewName";
    public const string _IsSelected = "IsSelected";
    public const string _RenameViewWindow = "Rename views";
}
