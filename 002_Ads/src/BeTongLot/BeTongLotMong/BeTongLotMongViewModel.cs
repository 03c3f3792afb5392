/*
 * Holds the inputs and progress state shared by BeTongLotMongWindow and BeTongLotMongProcess: the
 * document, the floor types to choose from, the chosen type and the offset. It also holds Percent
 * and Notification, which Process updates and which raise change notification for bindings.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace Ads
{
    public class BeTongLotMongViewModel : ViewModelBase
    {
        public Document Doc;
        public UIDocument UiDoc;
        public List<FloorType> AllFloor { get; set; }
        public FloorType SelectedBeTongLot { get; set; }
        public double FloorOffset { get; set; }

        private double _percent;
        public double Percent
        {
            get
            {
                return _percent;
            }
            set
            {
                _percent = value;
                OnPropertyChanged("Percent");
            }
        }

        private string _notification;
        public string Notification
        {
            get => _notification;
            set
            {
                _notification = value;
                OnPropertyChanged("Notification");
            }
        }

        public BeTongLotMongViewModel(UIDocument uidoc)
        {
            Doc = uidoc.Document;
            UiDoc = uidoc;

            // Floor types are sorted by name and the first is preselected; AllFloor[0] throws when
            // the document has no floor types. FloorOffset defaults to 100, which Process reads as
            // millimetres.
            AllFloor = FloorUtils.GetAllFloorType(Doc).OrderBy(f=>f.Name).ToList();
            SelectedBeTongLot = AllFloor[0];
            FloorOffset = 100;
        }
    }
}
