/*
 * Row objects and equality comparers for list views: category names with counts, drives with used
 * space, and admin emails with a check box. Each row setter raises OnPropertyChanged so bound
 * controls update. Each comparer treats two rows as equal when one field matches, which lets calls
 * such as Distinct drop rows that repeat a name.
 */
using System;
using OfficeOpenXml;
using Rectangle = System.Drawing.Rectangle;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Autodesk.Revit.DB;

namespace Ads
{
    public class CategoryFamilyComparer : IEqualityComparer<CategoryFamilyExtension>
    {
        public bool Equals(CategoryFamilyExtension x, CategoryFamilyExtension y)
        {
            // Two null rows compare equal, and a null row also equals a row whose CategoryName is
            // null.
            return x?.CategoryName == y?.CategoryName;
        }

        public int GetHashCode(CategoryFamilyExtension obj)
        {
            // A constant hash stays consistent with Equals, because rows with equal names always
            // share it. Every hashed lookup then falls through to Equals.
            return 0;
        }
    }

    public class RevitVersionComparer : IEqualityComparer<RevitVersionExtension>
    {
        public bool Equals(RevitVersionExtension x, RevitVersionExtension y)
        {
            // This comparer follows the same pattern as CategoryFamilyComparer, keyed on Revit,
            // and its constant hash below works the same way.
            return x?.Revit == y?.Revit;
        }

        public int GetHashCode(RevitVersionExtension obj)
        {
            return 0;
        }
    }

    public class TagsComparer : IEqualityComparer<TagsExtension>
    {
        public bool Equals(TagsExtension x, TagsExtension y)
        {
            // This comparer is keyed on TagName and uses the same null handling and constant hash
            // as the two above.
            return x?.TagName == y?.TagName;
        }

        public int GetHashCode(TagsExtension obj)
        {
            return 0;
        }
    }

    public class CategoryFamilyExtension : ViewModelBase
    {
        private string _categoryName;

        public string CategoryName
        {
            get => _categoryName;
            set
            {
                _categoryName = value;
                OnPropertyChanged(nameof(CategoryName));
            }
        }

        private int _count;

        public int Count
        {
            get => _count;
            set
            {
                _count = value;
                OnPropertyChanged(nameof(Count));
            }
        }

        public CategoryFamilyExtension(string categoryName, int count)
        {
            CategoryName = categoryName;
            Count = count;
        }
    }

    public class DriveExtension : ViewModelBase
    {
        public int Number { get; set; }
        /// <summary>
        /// Maximum is the denominator for PercentDouble in the constructor.
        /// </summary>
        public double Maximum { get; set; } = 15032385536.0;
        private string _driveEmail;

        public string DriveEmail
        {
            get => _driveEmail;
            set
            {
                _driveEmail = value;
                OnPropertyChanged(nameof(DriveEmail));
            }
        }

        private double _valueUsed;

        public double ValueUsed
        {
            get => _valueUsed;
            set
            {
                _valueUsed = value;
                OnPropertyChanged(nameof(ValueUsed));
            }
        }

        private double _percentDouble;

        public double PercentDouble
        {
            get => _percentDouble;
            set
            {
                _percentDouble = value;
                OnPropertyChanged(nameof(PercentDouble));
            }
        }

        private string _percent;

        public string Percent
        {
            get => _percent;
            set
            {
                _percent = value;
                OnPropertyChanged(nameof(Percent));
            }
        }

        private string _mbValue;

        public string MbValue
        {
            get => _mbValue;
            set
            {
                _mbValue = value;
                OnPropertyChanged(nameof(MbValue));
            }
        }

        public DriveExtension(string driveEmail, long valueUsed, int number)
        {
            DriveEmail = driveEmail;
            ValueUsed = valueUsed;
            // A ValueUsed of half of Maximum gives 50 and a Percent of "50%". Math.Round rounds
            // halves to even by default, so 12.5 becomes 12.
            PercentDouble = Math.Round((double)ValueUsed / Maximum * 100);
            Percent = PercentDouble.ToString() + "%";
            // 1024 * 1024 * 1024 is 1073741824, which fits in int. A value of exactly that many is
            // shown in mb, and one more is shown in gb.
            if (valueUsed <= 1024 * 1024 * 1024)
            {
                MbValue = "(" + valueUsed.ToSize(AUnitUtils.SizeUnits.Mb).ToString() + " mb)";
            }
            else
            {
                MbValue = "(" + valueUsed.ToSize(AUnitUtils.SizeUnits.Gb).ToString() + " gb)";
            }

            this.Number = number;
        }
    }

    public class EmailAdminExtension : ViewModelBase
    {
        private string _email;

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public EmailAdminExtension(string email)
        {
            Email = email;
            // New rows start unchecked.
            IsChecked = false;
        }
    }
}
