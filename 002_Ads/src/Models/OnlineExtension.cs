/*
 * Bindable view models for an online family library. FamilyExtension wraps one downloadable item:
 * it builds its download and preview-image paths from a store folder and its Id, parses size and
 * counters from strings, and loads a thumbnail. FamilyMenuExtension represents a shared menu
 * parsed from pipe-separated "email;permission" and family-id strings, and derives display counts
 * and colour flags from them. MenuCheckedExtension copies a FamilyMenuExtension into a checkable
 * row, and UserPermissionExtension holds one email with its permission choices. Apart from the
 * auto-properties LinkImage and AllPermissions, every property setter stores its value and then
 * raises OnPropertyChanged with its own name so bound controls refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Net.Cache;
using System.IO;
using System.Net;
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Media.TextFormatting;

namespace Ads
{
    /// <summary>
    /// One library item. The constructor fills every field from raw strings. Reload and Refesh
    /// replace the preview image, and SetFavourite drives the heart colour.
    /// </summary>
    public class FamilyExtension : ViewModelBase
    {
        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public string Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                OnPropertyChanged("Owner");
            }
        }
        /// <summary>
        /// Raw size text as received, for example "12.5MB". The numeric value used for sorting or
        /// comparison lives in SizeNum.
        /// </summary>
        public string Size
        {
            get { return _size; }
            set
            {
                _size = value;
                OnPropertyChanged("Size");
            }
        }
        /// <summary>
        /// Set by the constructor from Size with "MB" removed. It falls back to 0 when parsing
        /// fails, so "12.5MB" becomes 12.5, while "abc" becomes 0. double.TryParse uses the current
        /// culture, so the decimal separator it accepts depends on the machine settings.
        /// </summary>
        public double SizeNum
        {
            get { return _sizeNum; }
            set
            {
                _sizeNum = value;
                OnPropertyChanged("SizeNum");
            }
        }
        public string Category
        {
            get { return _category; }
            set
            {
                _category = value;
                OnPropertyChanged("Category");
            }
        }
        public string RevitVersion
        {
            get { return _revitVersion; }
            set
            {
                _revitVersion = value;
                OnPropertyChanged("RevitVersion");
            }
        }
        public string Copyright
        {
            get { return _copyright; }
            set
            {
                _copyright = value;
                OnPropertyChanged("Copyright");
            }
        }
        public string Tag
        {
            get { return _tag; }
            set
            {
                _tag = value;
                OnPropertyChanged("Tag");
            }
        }
        public string LinkDown
        {
            get { return _linkDown; }
            set
            {
                _linkDown = value;
                OnPropertyChanged("LinkDown");
            }
        }
        /// <summary>
        /// Unlike the other properties this raises no change notification. The view learns about a
        /// new image only because Refesh assigns BitmapImage, which does notify.
        /// </summary>
        public string LinkImage
        {
            get;set;
        }
        public string MenuIds
        {
            get { return _menuIds; }
            set
            {
                _menuIds = value;
                OnPropertyChanged("MenuIds");
            }
        }
        public int CountShare
        {
            get { return _countShare; }
            set
            {
                _countShare = value;
                OnPropertyChanged("CountShare");
            }
        }
        public int CountDown
        {
            get { return _countDown; }
            set
            {
                _countDown = value;
                OnPropertyChanged("CountDown");
            }
        }
        /// <summary>
        /// Computed once in the constructor from CountDown via OnlineFamilyConverter.FormatCount.
        /// Setting CountDown later does not update this text.
        /// </summary>
        public string CountDownString
        {
            get { return _countDownString; }
            set
            {
                _countDownString = value;
                OnPropertyChanged("CountDownString");
            }
        }
        public int CountLike
        {
            get { return _countLike; }
            set
            {
                _countLike = value;
                OnPropertyChanged("CountLike");
            }
        }
        public string IsApproved
        {
            get { return _isApproved; }
            set
            {
                _isApproved = value;
                OnPropertyChanged("IsApproved");
            }
        }
        public BitmapImage BitmapImage
        {
            get { return _bitmapImage; }
            set
            {
                _bitmapImage = value;
                OnPropertyChanged("BitmapImage");
            }
        }
        /// <summary>
        /// Holds a colour string chosen by SetFavourite: "Red" for a favourite, "#353535"
        /// otherwise.
        /// </summary>
        public string ColorHeart
        {
            get { return _colorHeart; }
            set
            {
                _colorHeart = value;
                OnPropertyChanged("ColorHeart");
            }
        }
        public bool IsFavorite
        {
            get { return _isFavorite; }
            set
            {
                _isFavorite = value;
                OnPropertyChanged("IsFavorite");
            }
        }
        // 创建busy属性, visible-hidden
        public Visibility IsProgressVisible
        {
            get { return _isProgressVisible; }
            set
            {
                // Setting Visible disables the item and drops it to half opacity, and setting
                // Hidden restores it to enabled at full opacity. Collapsed changes neither
                // IsEnable nor Opacity. The IsEnable and Opacity notifications fire before the one
                // for IsProgressVisible.
                _isProgressVisible = value;
                if (IsProgressVisible == Visibility.Visible)
                {
                    IsEnable = false;
                    Opacity = 0.5;
                }
                else if (IsProgressVisible == Visibility.Hidden)
                {
                    IsEnable = true;
                    Opacity = 1;
                }

                OnPropertyChanged("IsProgressVisible");
            }
        }

        /// <summary>
        /// Defaults to false. The item becomes enabled only once IsProgressVisible is set to Hidden
        /// at the end of the constructor.
        /// </summary>
        private bool _isEnable;

        public bool IsEnable
        {
            get { return _isEnable; }
            set
            {
                _isEnable = value;
                OnPropertyChanged("IsEnable");
            }
        }

        /// <summary>
        /// Defaults to 0, meaning fully transparent. If the constructor throws before its last
        /// step, the item keeps this value and stays disabled.
        /// </summary>
        private double _opacity;

        public double Opacity
        {
            get { return _opacity; }
            set
            {
                _opacity = value;
                OnPropertyChanged("Opacity");
            }
        }

        private string _id;
        private string _name;
        private string _owner;
        private string _size;
        private string _category;
        private string _revitVersion;
        private string _copyright;
        private string _tag;
        private string _linkDown;
        private string _menuIds;
        /// <summary>
        /// The field initializer runs before the constructor body, so the store folder is read once
        /// per instance, at construction time.
        /// </summary>
        private string _urlFolder = OnlineFamilyLib.FamilyStore;
        private int _countShare;
        private int _countDown;
        private int _countLike;
        private string _isApproved;
        private BitmapImage _bitmapImage;
        private string _colorHeart;
        private bool _isFavorite;
        private string _countDownString;
        private double _sizeNum;
        private Visibility _isProgressVisible;

        /// <summary>
        /// Counters arrive as strings and go through Convert.ToInt32, which turns null into 0 and
        /// throws FormatException on non-numeric text. Any exception, including a
        /// NullReferenceException from a null size, is caught below. Properties assigned after the
        /// failing step then keep their defaults.
        /// </summary>
        public FamilyExtension(string id, string name, string owner, string size, string category, string revitVersion, string copyright, string tag, string menuIds, string countShare, string countDown, string countLike, string isApproved)
        {
            try
            {
                Id = id;
                MenuIds = menuIds;
                IsApproved = isApproved;
                Name = name;
                Owner = owner;
                Size = size;
                // Stripping the "MB" suffix leaves only the number for TryParse. A null Size
                // throws here, before any later property is set.
                bool ok = double.TryParse(Size.Replace("MB", ""), out var result);
                if (ok)
                {
                    SizeNum = result;
                }
                else
                {
                    SizeNum = 0;
                }
                Category = category;
                RevitVersion = revitVersion;
                Copyright = copyright;
                if (string.IsNullOrEmpty(Copyright))
                {
                    Copyright = "Sample Studio";
                }
                Tag = tag;
                // Both paths share the pattern folder, then Id, then Id plus extension. For Id
                // "F01" they end in F01 and F01.rfa or F01.png, joined with Path.Combine's
                // directory separator.
                LinkDown = Path.Combine(_urlFolder, Id, Id + ".rfa");
                LinkImage = Path.Combine(_urlFolder, Id, Id + ".png");
                // This must run after LinkImage is assigned, because Refesh builds the image from
                // that path.
                Refesh();
                CountShare = Convert.ToInt32(countShare);
                CountLike = Convert.ToInt32(countLike);
                CountDown = Convert.ToInt32(countDown);
                CountDownString = OnlineFamilyConverter.FormatCount(CountDown);
                // Called with its default argument, so every new item starts as not favourite with
                // the grey heart colour.
                SetFavourite();
                // Setting Hidden here is what sets IsEnable to true and Opacity to 1 for a fully
                // built item.
                IsProgressVisible = Visibility.Hidden;

            }
            catch (Exception e)
            {
                // Failures are shown to the user instead of being rethrown, so the caller still
                // receives a partly filled object.
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Appends the current tick count as a query string, so each call produces a different URI,
        /// such as "F01.png?" followed by the ticks. Any earlier cached image for the old URI is
        /// not reused. The image is then rebuilt from the new path.
        /// </summary>
        internal void Reload()
        {
            LinkImage = Path.Combine(_urlFolder, Id, Id + ".png?" + DateTime.Now.Ticks.ToString());
            Refesh();
        }
        /// <summary>
        /// Creates a new BitmapImage from LinkImage with a default HttpRequestCachePolicy.
        /// Replacing the whole object through the property lets bindings pick up the new image.
        /// RelativeOrAbsolute lets the same call accept either a relative path or a full address.
        /// </summary>
        internal void Refesh()
        {
            BitmapImage = new BitmapImage(new Uri(LinkImage, UriKind.RelativeOrAbsolute), new HttpRequestCachePolicy());
            BitmapImage.DecodePixelWidth = 100;
            BitmapImage.DecodePixelHeight = 100;
            BitmapImage.CacheOption = BitmapCacheOption.OnLoad;
        }
        /// <summary>
        /// Downloads the image bytes synchronously with WebClient and decodes them from memory.
        /// OnLoad caching makes EndInit read the whole stream, which matters because the
        /// MemoryStream is disposed when the using block ends. Network errors from DownloadData
        /// propagate to the caller.
        /// </summary>
        private static BitmapImage LoadBitmapImageFromUrl(string imageUrl)
        {
            var bitmapImage = new BitmapImage();
            using (var webClient = new WebClient())
            {
                var imageData = webClient.DownloadData(imageUrl);
                using (var stream = new MemoryStream(imageData))
                {
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = stream;
                    bitmapImage.EndInit();
                }
            }

            return bitmapImage;
        }

        /// <summary>
        /// The transform scales both axes by 96 divided by the source's horizontal DPI. A 192 DPI
        /// image gets a factor of 0.5 and is halved in both directions, while a 96 DPI image is
        /// left at its size.
        /// </summary>
        private static BitmapSource ScaleBitmap(BitmapImage sourceBitmap, double newDpiX, double newDpiY)
        {
            double scaleFactor = 96 / sourceBitmap.DpiX;

            double newWidth = sourceBitmap.PixelWidth * newDpiX / 96;
            double newHeight = sourceBitmap.PixelHeight * newDpiY / 96;

            var scaledBitmap = new TransformedBitmap(
                sourceBitmap,
                new System.Windows.Media.ScaleTransform(scaleFactor, scaleFactor));

            return scaledBitmap;
        }

        /// <summary>
        /// IsFavorite becomes exactly the value of check, and ColorHeart is then derived from it.
        /// Calling without an argument always clears the favourite state.
        /// </summary>
        internal void SetFavourite(bool check = false)
        {
            if (check)
            {
                IsFavorite = true;
            }
            else
            {
                IsFavorite = false;
            }

            if (IsFavorite)
            {
                ColorHeart = "Red";
            }
            else
            {
                ColorHeart = "#353535";
            }
        }
    }
    /// <summary>
    /// Checkable row built from a FamilyMenuExtension. Most values are copied at construction, but
    /// IdFamilies points to the same List instance as the source menu.
    /// </summary>
    public class MenuCheckedExtension : ViewModelBase
    {
        private bool _isChecked;
        private string _menuName;
        private string _date;
        private string _owner;
        private string _countUser;
        private string _countFamily;
        private List<string> _idFamilies;
        private string _id;

        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }
        public string MenuName
        {
            get { return _menuName; }
            set
            {
                _menuName = value;
                OnPropertyChanged("MenuName");
            }
        }
        public string Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }
        public string Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                OnPropertyChanged("Owner");
            }
        }
        public string CountUser
        {
            get { return _countUser; }
            set
            {
                _countUser = value;
                OnPropertyChanged("CountUser");
            }
        }
        public string CountFamily
        {
            get { return _countFamily; }
            set
            {
                _countFamily = value;
                OnPropertyChanged("CountFamily");
            }
        }
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }

        }
        public List<string> IdFamilies
        {
            get { return _idFamilies; }
            set
            {
                _idFamilies = value;
                OnPropertyChanged("IdFamilies");
            }
        }

        public MenuCheckedExtension(FamilyMenuExtension menu)
        {
            Id = menu.Id;
            MenuName = menu.Name;
            // ExpirationDate is formatted with the current culture, so the "/" in the pattern
            // becomes that culture's date separator. A menu whose date failed to parse shows
            // 01/01/0001.
            Date = menu.ExpirationDate.ToString("dd/MM/yyyy");
            Owner = menu.Owner;
            // Adds one to the number of permission entries. For example, 3 entries with MaxUser 5
            // gives "4/5". Throws if the menu's AllEmail is null.
            CountUser = (menu.AllEmail.Count + 1).ToString() + "/" + menu.MaxUser.ToString();
            IdFamilies = menu.IdFamilies;
            // Counts only non-empty ids, so a list containing "F1", "" and "F2" reports "2".
            CountFamily = IdFamilies.Where(id => !string.IsNullOrEmpty(id)).ToList().Count.ToString();
            IsChecked = false ;
        }
    }
    /// <summary>
    /// One email with its permission, plus the permission names a selector can offer for it.
    /// </summary>
    public class UserPermissionExtension : ViewModelBase
    {
        private string _userEmail;
        private string _permission;
        private bool _isChecked;
        private bool _isReadOnly;

        public string UserEmail
        {
            get { return _userEmail; }
            set
            {
                _userEmail = value;
                OnPropertyChanged("UserEmail");
            }
        }
        public string Permission
        {
            get { return _permission; }
            set
            {
                _permission = value;
                OnPropertyChanged("Permission");
            }
        }
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }

        }
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }

        }
        public List<string> AllPermissions { get; set; }

        /// <summary>
        /// Editable entry: the user can choose among three permission levels, and the given
        /// permission is stored as-is, even if it is not one of them.
        /// </summary>
        public UserPermissionExtension(string email, string permission)
        {
            AllPermissions = new List<string>() { "Management", "Edit", "Read" };
            UserEmail = email;
            Permission = permission;
            IsChecked = false;
            IsReadOnly = false;
        }
        /// <summary>
        /// Locked entry: the only option is "Management", which is also preselected, and IsReadOnly
        /// is set to true.
        /// </summary>
        public UserPermissionExtension(string email)
        {
            AllPermissions = new List<string>() { "Management" };
            UserEmail = email;
            Permission = AllPermissions.FirstOrDefault();
            IsChecked = false;
            IsReadOnly = true;
        }
    }
    /// <summary>
    /// A shared menu. Two constructors build it from server strings or from a bare name, and one
    /// builds a fixed built-in entry from FamilyMenuIcon.
    /// </summary>
    public class FamilyMenuExtension : ViewModelBase
    {
        private string _name;
        private string _icon;
        private string _id;
        private List<UserPermissionExtension> _allEmail;
        private string _owner;
        private string _color;
        private List<string> _idFamilies;
        private List<string> _cloudIndex;
        private int _maxUser;
        private DateTime _expirationDate;
        private bool _isChecked;
        private string _countUser;
        private string _countFamily;
        private string _date;
        private string _colorDate;
        private string _colorUser;

        public string Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }
        public string CountUser
        {
            get { return _countUser; }
            set
            {
                _countUser = value;
                OnPropertyChanged("CountUser");
            }
        }
        public string CountFamily
        {
            get { return _countFamily; }
            set
            {
                _countFamily = value;
                OnPropertyChanged("CountFamily");
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }
        public string Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }
        public List<UserPermissionExtension> AllEmail
        {
            get { return _allEmail; }
            set
            {
                _allEmail = value;
                OnPropertyChanged("AllEmail");
            }
        }
        public string Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                OnPropertyChanged("Owner");
            }
        }
        public string Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }
        public List<string> IdFamilies
        {
            get { return _idFamilies; }
            set
            {
                _idFamilies = value;
                OnPropertyChanged("IdFamilies");
            }
        }
        public int MaxUser
        {
            get { return _maxUser; }
            set
            {
                _maxUser = value;
                OnPropertyChanged("MaxUser");
            }
        }
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                _expirationDate = value;
                OnPropertyChanged("ExpirationDate");
            }
        }
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        public string ColorDate
        {
            get { return _colorDate; }
            set
            {
                _colorDate = value;
                OnPropertyChanged("ColorDate");
            }
        }
        public string ColorUser
        {
            get { return _colorUser; }
            set
            {
                _colorUser = value;
                OnPropertyChanged("ColorUser");
            }
        }

        /// <summary>
        /// Replaces AllEmail with a new list parsed from "email;permission|email;permission".
        /// Distinct compares whole entries, so the same email with two different permissions stays
        /// twice. A part without ';' throws on em[1] and is skipped by the inner catch. A null
        /// input is caught by the outer catch and leaves the list empty. For example,
        /// "a@x;Edit|b@x;Read|" yields two entries, with the empty tail skipped. CountUser is not
        /// updated until UpdateCountUser is called.
        /// </summary>
        public void ReloadEmails(string allEmail)
        {
            // The notification fires for this empty list. The Add calls below raise none, since
            // List itself does not notify.
            AllEmail = new List<UserPermissionExtension>();
            try
            {
                var emails = allEmail.Split('|').Distinct().ToList();
                if (emails.Any())
                {
                    foreach (var email in emails)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(email))
                            {
                                var em = email.Split(';');
                                if (em.Any())
                                {
                                    AllEmail.Add(new UserPermissionExtension(em[0], em[1]));
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// MaxUser uses Convert.ToInt32 outside any try block, so non-numeric text throws out of
        /// the constructor. Email parsing follows ReloadEmails, and an empty part fails on em[1]
        /// and is skipped.
        /// </summary>
        public FamilyMenuExtension(string id, string name, string owner, string allEmail, string idFamilies, string maxUser, string expirationDate)
        {
            IsChecked = false;
            Id = id;
            Name = name;
            Icon = "/Resource/user.png";
            Color = "#353535";
            Owner = owner;
            MaxUser = Convert.ToInt32(maxUser);
            AllEmail = new List<UserPermissionExtension>();
            try
            {
                var emails = allEmail.Split('|').Distinct().ToList();
                if (emails.Any())
                {
                    foreach (var email in emails)
                    {
                        try
                        {
                            var em = email.Split(';');
                            if (em.Any())
                            {
                                AllEmail.Add(new UserPermissionExtension(em[0], em[1]));
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch { }
            // A null idFamilies throws here. Empty ids and duplicates are removed, so "F1|F2|F1|"
            // becomes F1 and F2.
            var ids = idFamilies.Split('|').Distinct().ToList();
            if (ids.Any())
            {
                IdFamilies = ids.Where(i => !string.IsNullOrEmpty(i)).Distinct().ToList();
            }
            else
            {
                IdFamilies = new List<string>() { idFamilies };
            }
            IdFamilies = IdFamilies.Distinct().ToList();
            string strDate = expirationDate;
            // The date must match dd/MM/yyyy exactly under the invariant culture. On failure
            // ExpirationDate keeps DateTime.MinValue, so today is later and the date is flagged
            // red. Date always keeps the raw text.
            if (DateTime.TryParseExact(strDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                ExpirationDate = date;
            }
            Date = expirationDate;
            if (DateTime.Today > ExpirationDate)
            {
                ColorDate = "red";
            }
            else
            {
                ColorDate = "white";
            }
            UpdateCountUser();
            CountFamily = IdFamilies.Where(i => !string.IsNullOrEmpty(i)).ToList().Count.ToString();
        }
        /// <summary>
        /// Count is the number of entries plus one. The colour turns red only when that equals
        /// MaxUser exactly: with MaxUser 4, a count of 4 is red, but 5 is white. Throws if AllEmail
        /// is null.
        /// </summary>
        public void UpdateCountUser()
        {
            int count = AllEmail.Count + 1;
            CountUser = count + "/" + MaxUser;
            if (count == MaxUser)
            {
                ColorUser = "red";
            }
            else
            {
                ColorUser = "white";
            }
        }

        /// <summary>
        /// Built-in entries all get an empty Id. An icon value other than these three leaves Name,
        /// Icon and Id null. AllEmail and IdFamilies are never set here.
        /// </summary>
        public FamilyMenuExtension(FamilyMenuIcon icon)
        {
            IsChecked = false;
            if (icon == FamilyMenuIcon.Admin)
            {
                Icon = "/Resource/admin.png";
                Name = "Admin";
                Color = "#353535";
                Id = "";
            }
            else if (icon == FamilyMenuIcon.AllFamily)
            {
                Icon = "/Resource/onlinefamily.png";
                Name = "Tất cả";
                Color = "#353535";
                Id = "";
            }
            else if (icon == FamilyMenuIcon.Favorite)
            {
                Icon = "/Resource/favourite.png";
                Name = "Yêu thích";
                Color = "#353535";
                Id = "";
            }
        }
        /// <summary>
        /// Only the display fields are set. Id, AllEmail and IdFamilies stay null, so
        /// UpdateCountUser or a MenuCheckedExtension built from this object would throw.
        /// </summary>
        public FamilyMenuExtension(string name)
        {
            IsChecked = false ;
            Name = name;
            Icon = "/Resource/user.png";
            Color = "#353535";
        }
    }

}
