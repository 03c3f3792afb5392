/*
 * A bindable row for one level in a level list, holding its name, element id, elevation and
 * spacing. The constructors take elevation and spacing in Revit feet and store them as whole
 * millimetres. Every setter raises change notification. IsEditSpace is set to the opposite of
 * IsEdit only in the constructors; later changes to IsEdit leave it as it is.
 */
using Autodesk.Revit.DB;
using System;

namespace Ads
{
    public class CreateLevelExtension : ViewModelBase
    {
        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        private ElementId _id;

        public ElementId Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        private double _elevation;
        public double Elevation
        {
            get => _elevation;
            set
            {
                _elevation = value;
                OnPropertyChanged("Elevation");
            }
        }

        private double _space;

        public double Space
        {
            get => _space;
            set
            {
                _space = value;
                OnPropertyChanged("Space");
            }
        }

        private bool _isEdit;

        public bool IsEdit
        {
            get => _isEdit;
            set
            {
                _isEdit = value;
                OnPropertyChanged("IsEdit");
            }
        }

        private bool _isEditSpace;
        public bool IsEditSpace
        {
            get => _isEditSpace;
            set
            {
                _isEditSpace = value;
                OnPropertyChanged("IsEditSpace");
            }
        }

        public CreateLevelExtension(string name, double elevation, double space, bool isEdit)
        {
            Name = name;
            // Converts feet to millimetres and rounds to a whole number, so 10 ft becomes 3048.
            // Math.Round sends exact .5 values to the nearest even number.
            Elevation = Math.Round(AUnitUtils.FeetToMm(elevation));
            Space = Math.Round(AUnitUtils.FeetToMm(space));
            IsEdit = isEdit;
            // Amounts to IsEditSpace = !isEdit.
            if (IsEdit)
            {
                IsEditSpace = false;
            }
            else
            {
                IsEditSpace = true;
            }
        }

        /// <summary>
        /// Builds the row from an existing Level and copies its Id. The other constructor leaves Id
        /// at null.
        /// </summary>
        public CreateLevelExtension(Level level, double space, bool isEdit)
        {
            Name = level.Name;
            Elevation = Math.Round(AUnitUtils.FeetToMm(level.Elevation));
            Space = Math.Round(AUnitUtils.FeetToMm(space));
            IsEdit = isEdit;
            if (IsEdit)
            {
                IsEditSpace = false;
            }
            else
            {
                IsEditSpace = true;
            }
            Id = level.Id;
        }
    }
}
