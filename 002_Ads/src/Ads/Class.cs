/*
 * Declares the shared enumerations and two small interfaces that the add-in uses; the file holds
 * no logic, only named value sets and member contracts that other types switch on or implement.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>
    /// Class dùng để tạo ra các enum 
    /// </summary>
    /// 
    #region

    internal enum ViewSides
    {
        Left,
        Right,
    }

    /// <summary>
    /// No value is given explicitly, so the members take 0, 1 and 2 in declaration order (Prepend
    /// 0, Clear 2), and inserting a member before others shifts the numbers of every member after
    /// it.
    /// </summary>
    public enum Action
    {
        Prepend,
        Append,
        Clear,
    }

    public enum Side
    {
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum DimLineRelativePosition
    {
        Above,
        Below
    }

    public enum WallReferenceType
    {
        Center,
        Core,
        Finish
    }

    public enum ColorDim
    {
        Red,
        Blue,
        Reset
    }

    public enum AlignType
    {
        Left,
        Right,
        Up,
        Down,
        Center,
        Middle,
        Vertically,
        Horizontally,
        UntangleVertically,
        UntangleHorizontally,
    }

    public enum FamilyMenuIcon
    {
        Admin,

        AllFamily,

        Favorite,

        User
    }

    public enum PaintType
    {
        PaintFace,
        PaintParameter,
        GetMaterial,
        RemovePaint,
    }

    public enum AutoSaveType
    {
        AutoSave,
        SaveWithCountDown,
        Setting
    }

    /// <summary>
    /// This is the only enum here with explicit values, which pin Ascending to 0 and Descending to
    /// 1 even if the members are later reordered.
    /// </summary>
    public enum SortOrder
    {
        Ascending = 0,
        Descending = 1
    }

    public enum ExecuteType
    {
        SetColor,
        Transparency,
        RemoveMaterial,
        CopyMaterial,
        PaintFace,
        PaintParameter,
        RemovePainted,
        newMaterial
    }

    public enum CopyFilterExcute
    {
        RunCopy,
        RemoveFilter,
        Visibility,
        Enabled,
        AddFilter,
        OpenView
    }

    public enum RoofCreationType
    {
        MaiThai01,
        MaiThai02,
        NgoiDongNai10V,
        NgoiDongNai22V,
        AmDuongS,
        AmDuongM,
        AmDuongL,
        AmDuongXL,
        NgoiNhatSong,
        NgoiNhatPhang,
        NgoiVayCa,
        NgoiMuiHai,
        TonSongVuong
    }

    public enum RaiseEnum
    {
        UploadFamily,
        LoadFamily,
        AddFamily
    }

    #endregion


    /// <summary>
    /// The values run from Upper at 0 to Title at 3.
    /// </summary>
    public enum TextCase { Upper, Lower, Sentence, Title };

    #region Search Window
    public enum CropViewType
    {
        Rectangular,

        Circle
    }

    #endregion


    /// <summary>
    /// The two flags are independent, so an item can be checked while hidden, or visible while
    /// unchecked.
    /// </summary>
    public interface IBrowserItem
    {
        public bool IsChecked { get; set; }
        public bool IsVisible { get; set; }
    }

    #region

    /// <summary>
    /// The text styling values are read-only, while the text position can be read, set or reset.
    /// Value is nullable, so an implementer can report no numeric value while ValueString still
    /// supplies text.
    /// </summary>
    public interface IDim
    {
        public double TextSize { get; }
        public string FontName { get; }
        public double TextWidthScale { get; }
        double? Value { get; }
        string ValueString { get; }

        XYZ Direction { get; }

        void ResetTextPosition();
        XYZ GetTextPosition();
        void SetTextPosition(XYZ textPosition);
        bool IsTextPositionAdjustable();
    }

    #endregion

    #region Load Data from Admin

    public enum LoadDataEnum
    {
        IsPublic,

        IsLike,

        IsAdmin,
        IsPrivate

    }


    /// <summary>
    /// The values follow declaration order from UnValidPassword at 0 to Error at 8, so any code
    /// that stores or compares them as integers depends on that order.
    /// </summary>
    public enum SignInEnum
    {
        UnValidPassword,
        UnConnectedDb,
        AccNotExisted,
        Expired,
        Blocked,
        Free,
        Premium,
        Success,
        Error
    }

    /// <summary>
    /// The values run from Email at 0 to PassHashed at 9 in declaration order.
    /// </summary>
    public enum InfoEnum
    {
        Email,
        UserName,
        Phone,
        Permission,
        ExpirationDate,
        LicenseStatus,
        NumberOfUsed,
        Version,
        IdComputer,
        PassHashed
    }

    public enum LoBanType
    {
        T522,

        T429,

        T388,
    }

    public enum LoaiTon
    {
        Ton5Song,
        Ton6Song,
    }

    #endregion
}
