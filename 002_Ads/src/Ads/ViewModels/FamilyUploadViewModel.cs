/*
 * Holds the editable description of one family queued for upload as bindable properties, most of
 * which raise change notifications through OnPropertyChanged. The constructor fills every field at
 * once from the Revit element, the menu entry and the hub view model. The owner comes from the
 * hub's user info and the Revit version from the hub document's application, and the size is kept
 * both as the given text and as a parsed number. New entries start with IsApproved "0", an empty
 * tag, zero share, like and download counts, and IsLoading false.
 */
using System;
using System.Windows;
using Autodesk.Revit.DB;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Timers;
using System.Drawing.Imaging;
using System.Drawing;
using Autodesk.Revit.UI;
using System.Windows.Controls;

namespace Ads
{
    public class FamilyUploadExtension : ViewModelBase
    {
		private string _id;
		public string Id { get => _id; set { _id = value; OnPropertyChanged("Id"); } }

		private string _name;
		public string Name { get => _name; set { _name = value; OnPropertyChanged("Name"); } }

		private string _owner;
		public string Owner { get => _owner; set { _owner = value; OnPropertyChanged("Owner"); } }

		private string _size;
		public string Size { get => _size; set { _size = value; OnPropertyChanged("Size"); } }

		private double _sizeNum;
		public double SizeNum { get => _sizeNum; set { _sizeNum = value; OnPropertyChanged("SizeNum"); } }

		private string _category;
		public string Category { get => _category; set { _category = value; OnPropertyChanged("Category"); } }

		private string _revitVersion;
		public string RevitVersion { get => _revitVersion; set { _revitVersion = value; OnPropertyChanged("RevitVersion"); } }

		private string _copyright;
		public string Copyright {  get => _copyright; set { _copyright = value; OnPropertyChanged("Copyright"); } }

		private string _tag;
		public string Tag { get => _tag; set { _tag = value; OnPropertyChanged("Tag"); } }

		private string _pathUpload;
		public string PathUpload { get => _pathUpload; set { _pathUpload = value; OnPropertyChanged("PathUpload"); } }

		/// <summary>
		/// This is a plain auto-property without notification. The constructor reads it once to
		/// build BitmapImage, so setting it later does not refresh the image.
		/// </summary>
		public string ImagePath { get; set; }

		private string _menuIds;
		public string MenuIds {  get => _menuIds; set { _menuIds = value; OnPropertyChanged("MenuIds"); } }

		private int _countShare;
		public int CountShare {  get => _countShare; set { _countShare = value; OnPropertyChanged("CountShare"); } }

		private int _countDown;
		public int CountDown {  get => _countDown; set { _countDown = value; OnPropertyChanged("CountDown"); } }

		private int _countLike;
        public int CountLike {  get => _countLike; set { _countLike = value; OnPropertyChanged("CountLike"); } }
        

		private string _isApproved;
		public string IsApproved { get => _isApproved; set { _isApproved = value; OnPropertyChanged("IsApproved"); } }

		private BitmapImage _bitmapImage;
		public BitmapImage BitmapImage { get => _bitmapImage; set { _bitmapImage = value; OnPropertyChanged("BitmapImage"); } }

		/// <summary>
		/// It gets the same name as Name at construction but raises no notification, and it is not
		/// updated when Name changes.
		/// </summary>
		public String FamilyName { get; set; }

		private bool _isLoading;
		public bool IsLoading { get => _isLoading; set { _isLoading = value; OnPropertyChanged("IsLoading"); } }

		private string _color;
		public string Color {  get => _color; set { _color = value; OnPropertyChanged("Color"); } }

		public FamilyUploadExtension(string id, Element element, FamilyMenuExtension familyMenu,OnlineFamilyHubViewModel viewModel, string name , string size, string imagePath, string uploadPath)
        {
			IsLoading = false;
			Color = "not";
			Id = id;
			MenuIds = familyMenu.Id;
			IsApproved = "0";
			FamilyName = name;
			Name = name;
			Owner = viewModel.UserInfo.Name;
			Size = size;
			// Strips the " Mb" suffix and parses the rest with the current culture, so "12.5 Mb"
			// gives 12.5. Text that still fails to parse, such as a value with another unit,
			// leaves SizeNum at 0.0. The size argument must not be null, because Replace is called
			// on it.
			bool result = double.TryParse(Size.Replace(" Mb", ""), out double sizeValue);
			if (result)
			{
				SizeNum = sizeValue;
			}
			else
			{
				SizeNum = 0.0;
			}
			// element.Category is dereferenced, so the element must have a category.
			Category = element.Category.Name;
			RevitVersion = viewModel.Doc.Application.VersionNumber;
			Copyright = "Copyright";
			Tag = "";
			PathUpload = uploadPath;
			ImagePath = imagePath;
			BitmapImage = ImagePath.LoadBitmapImage();
			CountShare = 0;
			CountLike = 0;
			CountDown = 0;
		}
    }
}
