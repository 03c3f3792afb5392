/*
 * Backs a purchase form for a new private menu group. It builds a preview menu list, draws a
 * random transaction code, creates an upper-case GUID, offers three fixed plans and keeps Info, a
 * multi-line summary, in step with the inputs. The setters of MenuName, SelectedPlan and UserCount
 * each call LoadInfo, and SelectedPlan also recomputes DateExpired from Today. Because these
 * setters run during the constructor, the order of assignments there decides which values each
 * intermediate summary contains.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media.Animation;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using static System.Collections.Specialized.BitVector32;
using Size = System.Windows.Size;
namespace Ads
{
    public class BuyMenuViewModel : ViewModelBase
    {
        #region Properties
        public string Guid { get; set; }
        private string _menuName;
        public string MenuName
        {
            get => _menuName; set
            {
                _menuName = value;
                // The name is copied onto PrivateMenu and Info is rebuilt only once PrivateMenu
                // exists; before that, only the field is stored.
                if (PrivateMenu != null)
                {
                    PrivateMenu.Name = MenuName;
                    LoadInfo();
                }
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _owner;
        public string Owner
        {
            get => _owner; set
            {
                _owner = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _dateExpired;
        public string DateExpired
        {
            get => _dateExpired; set
            {
                _dateExpired = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        
        public List<LicenseExtension> AllPlans { get; set; }
        private LicenseExtension _selectedPlan;
        public LicenseExtension SelectedPlan
        {
            get => _selectedPlan; set
            {
                _selectedPlan = value;
                // The expiry is Today plus the plan's month count in calendar months, formatted
                // day/month/year with the invariant culture; assigning null would throw on
                // SelectedPlan.Month.
                DateTime dateTime = Today;
                dateTime = dateTime.AddMonths(SelectedPlan.Month);
                DateExpired = dateTime.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                LoadInfo();
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private FamilyMenuExtension _privateMenu;
        public FamilyMenuExtension PrivateMenu
        {
            get => _privateMenu; set
            {
                _privateMenu = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private int _userCount;
        public int UserCount
        {
            get => _userCount; set
            {
                // The new count is stored before LoadInfo runs, so the summary uses it; the
                // property notification is raised afterwards.
                _userCount = value; LoadInfo();
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _info;
        public string Info
        {
            get => _info;
            set
            {
                _info = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _infoPay;
        public string InfoPay
        {
            get => _infoPay;
            set
            {
                _infoPay = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        public ObservableCollection<FamilyMenuExtension> AllMenues { get; set; } = new ObservableCollection<FamilyMenuExtension>();
        public DateTime Today { get; set; }
        /// <summary>
        /// Code is fixed once in the constructor; InfoPay is built from it only there, so setting
        /// Code later leaves InfoPay unchanged.
        /// </summary>
        public int Code { get; set; }
        #endregion
        #region Constructors
        public BuyMenuViewModel(UserInfoExtension viewModelUserInfo)
        {
            try
            {
                // The upper bound of Random.Next is exclusive, so Code is a six-digit number from
                // 100000 to 999998.
                Code = new Random().Next(100000, 999999);
                AllMenues = new ObservableCollection<FamilyMenuExtension>();
                AllMenues.Add(new FamilyMenuExtension(FamilyMenuIcon.AllFamily));
                AllMenues.Add(new FamilyMenuExtension(FamilyMenuIcon.Favorite));
                // PrivateMenu is created before MenuName is set so that the MenuName setter can
                // copy the name onto it; SelectedPlan is still null at that point, so that
                // LoadInfo call changes nothing.
                PrivateMenu = new FamilyMenuExtension(Encoding.UTF8.GetString(Convert.FromBase64String("")));
                AllMenues.Add(PrivateMenu);
                MenuName = Encoding.UTF8.GetString(Convert.FromBase64String(""));
                Today = DateTimeUtils.Today;
                Guid = System.Guid.NewGuid().ToString().ToUpperInvariant();
                // Owner does not refresh Info itself, but it is set before SelectedPlan, so the
                // first real summary already includes it.
                Owner = viewModelUserInfo.Email;
                AllPlans = new List<LicenseExtension>();
                AllPlans.Add(new LicenseExtension("Gói 3 tháng", 3, 100000));
                AllPlans.Add(new LicenseExtension("Gói 6 tháng", 6, 180000));
                AllPlans.Add(new LicenseExtension("Gói 12 tháng", 12, 300000));
                // FirstOrDefault selects the 3-month plan; its setter computes DateExpired and
                // then builds the first complete Info.
                SelectedPlan = AllPlans.FirstOrDefault();
                // Setting UserCount rebuilds Info again, with one account.
                UserCount = 1;
                InfoPay = "Nội dung chuyển khoản: " + Code.ToString();
            }
            catch { }
        }
        #endregion
        /// <summary>
        /// LoadInfo leaves Info unchanged while no plan is selected. The total is UserCount times
        /// the plan Cost; for example, 2 accounts on the 6-month plan give 2 x 180000 = 360000.
        /// </summary>
        internal void LoadInfo()
        {
            if (SelectedPlan != null)
            {
                Info = "Mã giao dịch: " + Code.ToString() + "\nTên nhóm menu: " + MenuName + "\nMã nhóm menu: " + Guid +
                 "\nChủ sở hữu: " + Owner + "\nHạn sử dụng: " + DateExpired + "\n" + SelectedPlan.Name +
                "\nTài khoản: " + UserCount.ToString() + " (" + SelectedPlan.Cost.ToString() + " đ/tài khoản)" +
                "\nThành tiền: " + UserCount.ToString() + " x " + SelectedPlan.Cost.ToString() + " = " + (UserCount * SelectedPlan.Cost).ToString() + " đ";
            }
        }
    }
}
