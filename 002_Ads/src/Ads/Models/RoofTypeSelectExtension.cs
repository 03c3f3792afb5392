/*
 * Wraps one roof creation type as a bindable item that carries a display name and two image file
 * paths, for use where a roof type is chosen. The constructor takes the type, builds a "Roof"
 * subfolder path under the image folder reported by a new AConstraint, and picks the name and file
 * names in a switch on that type. Each property setter stores its value and raises a change
 * notification named after the property, so bound views pick up the values assigned during
 * construction.
 */
using System.IO;

namespace Ads
{
    public class RoofTypeSelectExtension : ViewModelBase
    {
        private RoofCreationType _roofType;
        private string _name;
        private string _image;
        private string _smallImage;

        /// <summary>
        /// Every setter in this class raises its notification on each assignment, even when the new
        /// value equals the old one. The string passed to OnPropertyChanged must match the property
        /// name exactly, or bound views will not refresh.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public RoofCreationType RoofType
        {
            get { return _roofType; }
            set
            {
                _roofType = value;
                OnPropertyChanged("RoofType");
            }
        }

        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged("Image");
            }
        }

        public string SmallImage
        {
            get { return _smallImage; }
            set
            {
                _smallImage = value;
                OnPropertyChanged("SmallImage");
            }
        }

        public RoofTypeSelectExtension(RoofCreationType roofType)
        {
            // Only ImageFolder is read from this AConstraint, which is built with a null argument;
            // no other member of it is used here.
            AConstraint aConstraint = new AConstraint(null);
            // With an ImageFolder of "C:\Img", for example, imagePath becomes "C:\Img\Roof". A
            // file name combined with it below then gives a path such as
            // "C:\Img\Roof\MaiThai02.png" on Windows.
            string imagePath = Path.Combine(aConstraint.ImageFolder, "Roof");

            // This is assigned before the switch because the switch reads the property rather than
            // the parameter. The RoofType notification is therefore raised before the Name, Image
            // and SmallImage notifications.
            RoofType = roofType;

            // Each listed case sets Name, Image and SmallImage in that order. Image and SmallImage
            // always receive full paths under imagePath, never bare file names.
            switch (RoofType)
            {
                case RoofCreationType.MaiThai01:
                    Name = "Mái thái 01";
                    Image = Path.Combine(imagePath, "MaiThai01.png");
                    SmallImage = Path.Combine(imagePath, "MS_MaiThai02.png");
                    break;
                case RoofCreationType.MaiThai02:
                    Name = "Mái thái 02";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_MaiThai02.png");
                    break;
                case RoofCreationType.NgoiNhatSong:
                    Name = "Ngói Nhật Sóng";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_NgoiNhatSong.png");
                    break;
                case RoofCreationType.NgoiNhatPhang:
                    Name = "Ngói Nhật Phẳng";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_NgoiNhatPhang.png");
                    break;
                case RoofCreationType.NgoiDongNai10V:
                    Name = "Ngói Đồng Nai 10v";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_NgoiDongNai10v.png");
                    break;
                case RoofCreationType.NgoiDongNai22V:
                    Name = "Ngói Đồng Nai 22V";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_NgoiDongNai22V.png");
                    break;
                case RoofCreationType.AmDuongS:
                    Name = "Âm Dương nhỏ";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_AmDuongS.png");
                    break;
                case RoofCreationType.AmDuongM:
                    Name = "Âm Dương Vừa";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_AmDuongM.png");
                    break;
                case RoofCreationType.AmDuongL:
                    Name = "Âm Dương Lớn - Đại";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_AmDuongL.png");
                    break;
                case RoofCreationType.AmDuongXL:
                    Name = "Âm Dương Khổng Lồ";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_AmDuongXL.png");
                    break;
                case RoofCreationType.NgoiVayCa:
                    Name = "Ngói Vảy Cá";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_NgoiVayCa.png");
                    break;
                case RoofCreationType.NgoiMuiHai:
                    Name = "Ngói Mũi Hài";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_NgoiMuiHai.png");
                    break;
                case RoofCreationType.TonSongVuong:
                    Name = "Tôn Sóng Vương";
                    Image = Path.Combine(imagePath, "MaiThai02.png");
                    SmallImage = Path.Combine(imagePath, "MS_TonSongVuong.png");
                    break;
                // A type with no case here leaves Name, Image and SmallImage null. Their backing
                // fields are assigned nowhere else in this class.
                default:
                    break;
            }
        }
    }
}
