using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    /// <summary>The choices of the floor finishes window (twin of CreateWallFinishesViewModel): floor type, base offset
    /// (mm) and which rooms: picked, all, or by parameter rows; saved between runs.</summary>
    public class CreateFloorFinishesViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;
        private bool _radioButtonPick;
        private bool _radioButtonAll;
        private bool _radioButtonParameter;
        private string _notification;
        private double _percent;

        public CreateFloorFinishesViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            var setting = new SettingRepository<CreateFloorFinishesSetting>().GetSetting(PathSetting);
            AllFloorType = FloorUtils.GetAllFloorType(Doc).Select(f => new FloorFinishFloorTypeExtension(Doc, f)).ToList();
            (AllFloorType.FirstOrDefault(t => t.Name == setting.SelectedFloorTypeName) ?? AllFloorType.First()).IsSelected = true;
            FloorBaseOffsetValue = string.IsNullOrEmpty(setting.FloorBaseOffsetValue) ? "0" : setting.FloorBaseOffsetValue;
            AllParameterTypeExtensions.Add(new FloorFinishParameterExtension(Doc));
            RadioButtonAll = setting.RadioButtonAll;
            RadioButtonParameter = setting.RadioButtonParameter;
            RadioButtonPick = !RadioButtonAll && !RadioButtonParameter;
        }

        public string PathSetting { get; set; } =
            Path.Combine(new AConstraint(null).SettingFolder, "AddRoomSetting", "CreateFloorFinishesSetting.ini");

        public List<FloorFinishFloorTypeExtension> AllFloorType { get; set; }
        public ObservableCollection<FloorFinishParameterExtension> AllParameterTypeExtensions { get; } =
            new ObservableCollection<FloorFinishParameterExtension>();
        public string FloorBaseOffsetValue { get; set; }
        public List<Room> AllRoomsToPick { get; set; } = new List<Room>();

        public bool RadioButtonPick
        {
            get => _radioButtonPick;
            set
            {
                _radioButtonPick = value;
                OnPropertyChanged();
            }
        }

        public bool RadioButtonAll
        {
            get => _radioButtonAll;
            set
            {
                _radioButtonAll = value;
                OnPropertyChanged();
            }
        }

        public bool RadioButtonParameter
        {
            get => _radioButtonParameter;
            set
            {
                _radioButtonParameter = value;
                OnPropertyChanged();
            }
        }

        public string Notification
        {
            get => _notification;
            set
            {
                _notification = value;
                OnPropertyChanged();
            }
        }

        public double Percent
        {
            get => _percent;
            set
            {
                _percent = value;
                OnPropertyChanged();
            }
        }

        internal void AddNewRow() =>
            AllParameterTypeExtensions.Add(new FloorFinishParameterExtension(Doc, AllParameterTypeExtensions.Last()));

        internal void WriteInit()
        {
            new SettingRepository<CreateFloorFinishesSetting>().SaveSetting(new CreateFloorFinishesSetting
            {
                SelectedFloorTypeName = AllFloorType.FirstOrDefault(f => f.IsSelected)?.Name,
                RadioButtonPick = RadioButtonPick,
                RadioButtonAll = RadioButtonAll,
                RadioButtonParameter = RadioButtonParameter,
                FloorBaseOffsetValue = FloorBaseOffsetValue
            }, PathSetting);
        }

        internal void OkBt_Click()
        {
            try
            {
                AllRoomsToPick = UiDoc.Selection.PickObjects(ObjectType.Element, new RoomSelectionFilter(), "Pick rooms")
                    .Select(r => Doc.GetElement(r)).Cast<Room>().ToList();
            }
            catch
            {
                AllRoomsToPick = new List<Room>();
            }
        }
    }
}
