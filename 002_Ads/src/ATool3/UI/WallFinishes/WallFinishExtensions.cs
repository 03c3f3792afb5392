using System.Collections.Generic;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;

namespace ATool3.UI.WallFinishes
{
    /// <summary>The saved choices of the wall finishes window (twin of CreateFloorFinishesSetting).</summary>
    public class CreateWallFinishesSetting
    {
        public string SelectedWallTypeName { get; set; }
        public bool RadioButtonPick { get; set; }
        public bool RadioButtonAll { get; set; }
        public bool RadioButtonParameter { get; set; }
        public string WallBaseOffsetValue { get; set; }
        public string WallHeightValue { get; set; }
    }

    /// <summary>A rule row: rooms whose parameter has the value get walls of the selected type, height and offset
    /// (twin of FloorFinishParameterExtension).</summary>
    public class WallFinishParameterExtension : ViewModelBase
    {
        private string _selectedParameter;
        private string _parameterValue;
        private string _wallHeightValue;
        private string _wallBaseOffsetValue;
        private List<WallFinishWallTypeExtension> _allWallType;

        public WallFinishParameterExtension(Document doc)
        {
            SelectedParameter = "";
            ParameterValue = "";
            WallHeightValue = "";
            WallBaseOffsetValue = "0";
            AllWallType = AWallUtils.GetAllWallType(doc).Select(w => new WallFinishWallTypeExtension(doc, w)).ToList();
            AllWallType.First().IsSelected = true;
        }

        public WallFinishParameterExtension(Document doc, WallFinishParameterExtension last) : this(doc)
        {
            SelectedParameter = last.SelectedParameter;
        }

        public string SelectedParameter
        {
            get => _selectedParameter;
            set
            {
                _selectedParameter = value;
                OnPropertyChanged();
            }
        }

        public string ParameterValue
        {
            get => _parameterValue;
            set
            {
                _parameterValue = value;
                OnPropertyChanged();
            }
        }

        public string WallHeightValue
        {
            get => _wallHeightValue;
            set
            {
                _wallHeightValue = value;
                OnPropertyChanged();
            }
        }

        public string WallBaseOffsetValue
        {
            get => _wallBaseOffsetValue;
            set
            {
                _wallBaseOffsetValue = value;
                OnPropertyChanged();
            }
        }

        public List<WallFinishWallTypeExtension> AllWallType
        {
            get => _allWallType;
            set
            {
                _allWallType = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>A wall type row with its check box (twin of FloorFinishFloorTypeExtension).</summary>
    public class WallFinishWallTypeExtension : ViewModelBase
    {
        private bool _isSelected;

        public WallFinishWallTypeExtension(Document doc, WallType wallType)
        {
            WallType = wallType;
            Name = wallType.Name;
        }

        public WallType WallType { get; }
        public string Name { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }
    }
}
