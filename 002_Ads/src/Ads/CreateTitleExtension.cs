/*
 * Wraps Revit data in view-model objects whose setters call OnPropertyChanged with the property
 * name, so views bound to them can refresh. CreateTitleExtension reads a family instance, its
 * type, room and host once in its constructor and keeps a ParameterExt for each editable
 * parameter; EditParameterFromExt later copies the selected ones onto a DirectShape.
 * DirectionExtension pairs an edge line with its direction and length, and ReportExtension holds
 * one report row with a status colour.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace Ads
{
    public class CreateTitleExtension : ViewModelBase
    {
        private ElementId _id;
        private FamilyInstance _element;
        private string _name;
        private Element _type;
        private double _width;
        private double _height;
        private double _thickness;
        private ElementId _material;
        private ElementId _categoryId;
        private Element _host;
        private Room _room;
        private bool _isSelected;
        private double _roang;
        private string _roomName;
        private string _categoryName;
        private bool _isSoLe;
        private string _hostName;
        private double _baseOffset;
        private string _color;
        private string _colorHost;
        /// <summary>
        /// BaseOffsetShow and LimitHeightShow are display copies: BaseOffset and LimitHeight passed
        /// through AUnitUtils.FeetToMm and rounded to one decimal.
        /// </summary>
        private double _baseOffsetShow;
        private double _limitHeight;
        private double _limitHeightShow;
        public double BaseOffset
        { get { return _baseOffset; } set { _baseOffset = value; OnPropertyChanged("BaseOffset"); } }
        public double BaseOffsetShow
        { get { return _baseOffsetShow; } set { _baseOffsetShow = value; OnPropertyChanged("BaseOffsetShow"); } }
        public double LimitHeight
        { get { return _limitHeight; } set { _limitHeight = value; OnPropertyChanged("LimitHeight"); } }
        public double LimitHeightShow
        { get { return _limitHeightShow; } set { _limitHeightShow = value; OnPropertyChanged("LimitHeightShow"); } }
        public ElementId Id { get => _id; set { _id = value; OnPropertyChanged("Id"); } }
        public FamilyInstance Element { get => _element; set { _element = value; OnPropertyChanged("Element"); } }
        public Element Type { get => _type; set { _type = value; OnPropertyChanged("Type"); } }
        public string Name { get => _name; set { _name = value; OnPropertyChanged("Name"); } }
        public double Width { get => _width; set { _width = value; OnPropertyChanged("Width"); } }
        public double Height { get => _height; set { _height = value; OnPropertyChanged("Height"); } }
        public double Thickness { get => _thickness; set { _thickness = value; OnPropertyChanged("Thickness"); } }
        public double Roang { get => _roang; set { _roang = value; OnPropertyChanged("Roang"); } }
        public ElementId Material { get => _material; set { _material = value; OnPropertyChanged("Material"); } }
        public ElementId CategoryId { get => _categoryId; set { _categoryId = value; OnPropertyChanged("CategoryId"); } }
        public Element Host { get => _host; set { _host = value; OnPropertyChanged("Host"); } }
        public Room Room { get => _room; set { _room = value; OnPropertyChanged("Room"); } }
        public string CategoryName { get => _categoryName; set { _categoryName = value; OnPropertyChanged("CategoryName"); } }
        public bool IsSoLe { get => _isSoLe; set { _isSoLe = value; OnPropertyChanged("IsSoLe"); } }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        public string Color { get => _color; set { _color = value; OnPropertyChanged("Color"); } }
        public string ColorHost { get => _colorHost; set { _colorHost = value; OnPropertyChanged("ColorHost"); } }

        public string HostName { get => _hostName; set { _hostName = value; OnPropertyChanged("HostName"); } }
        public string RoomName { get => _roomName; set { _roomName = value; OnPropertyChanged("RoomName"); } }
        /// <summary>
        /// The constructor replaces this initial empty collection, and this property's setter
        /// raises no OnPropertyChanged.
        /// </summary>
        public ObservableCollection<ParameterExt> AllParameterCanEdit { get; set; } = new ObservableCollection<ParameterExt>();
        /// <summary>
        /// Every value is read once here, so later changes to the model show only in a newly built
        /// extension. Element.Category must not be null, and the type must carry the five
        /// ATool_Type parameters read below.
        /// </summary>
        public CreateTitleExtension(FamilyInstance title)
        {
            var doc = title.Document;
            IsSelected = true;
            Element = title;
            Id = Element.Id;
            Type = doc.GetElement(Element.GetTypeId());
            Name = Type.Name;
            CategoryId = Element.Category.Id;
            CategoryName = Element.Category.Name;
            // GetRoom looks the room up in the instance's creation phase, so a room that exists
            // only in another phase is not found and the else branch runs.
            Room = Element.GetRoom();
            if(Room != null)
            {
                RoomName = Room.Name;
                // BaseOffset and LimitHeight keep Revit's internal values; only the Show copies
                // are converted, so a value that converts to 1234.56 is shown as 1234.6.
                BaseOffset = Room.BaseOffset;
                LimitHeight = Room.LimitOffset;
                BaseOffsetShow = Math.Round(AUnitUtils.FeetToMm(BaseOffset), 1);
                LimitHeightShow = Math.Round(AUnitUtils.FeetToMm(LimitHeight), 1);
                // Color and ColorHost are hex RGB strings: green when the room or host was found,
                // red otherwise, with a fixed message stored in place of the name.
                Color = "#00EE00";
            }
            else
            {
                RoomName = "nếu mở phòng lên không hiễn thị tức là lỗi phòng";
                Color = "#EE0000";
            }    
            Host = Element.Host;
            if (Host != null)
            {
                HostName = Host.Name;
                ColorHost = "#00EE00";
            }
            else
            {
                HostName= "không có tường Host";
                ColorHost = "#EE0000";
            }
            // LookupParameter returns null when the type has no parameter with that exact name,
            // and the AsDouble or AsElementId call then throws, ending the constructor; these
            // values are kept in internal units, unlike the rounded room offsets.
            Width = Type.LookupParameter("ATool_Type_Chieu Rong Ban Ve").AsDouble();
            Height = Type.LookupParameter("ATool_Type_Chieu Cao Ban Ve").AsDouble();
            Thickness = Type.LookupParameter("ATool_Type_Bề Dày").AsDouble();
            Roang = Type.LookupParameter("ATool_Type_Do Rong Vien").AsDouble();
            Material = Type.LookupParameter("ATool_Type_Vật Liệu Nền").AsElementId();
            IsSoLe = false;
            // Keeps the instance's writable parameters, already sorted by name in
            // GetAllParameters, minus the five family and type name parameters and any whose name
            // contains ATool_; each is wrapped in a ParameterExt that starts selected.
            AllParameterCanEdit = new ObservableCollection<ParameterExt>(title.GetAllParameters().Where(p => !p.Definition.Name.Equals("Family Name") && !p.Definition.Name.Equals("Type Name") &&
            !p.Definition.Name.Equals("Type") && !p.Definition.Name.Equals("Family") &&
            !p.Definition.Name.Equals("Family and Type") && !p.Definition.Name.Contains("ATool_")).Select(p => new ParameterExt(p)));
        }
    }
    /// <summary>
    /// Holds one edge of a face: Length is the line's length, or 0 when the line is null, and
    /// Direction is stored as given without being checked against Line.
    /// </summary>
    public class DirectionExtension
    {
        public XYZ Direction { get; set; }
        public Line Line { get; set; }
        public double Length { get; set; }
        public DirectionExtension(XYZ dir, Line line)
        {
            Direction = dir; Line = line;
            Length = line?.Length ?? 0;
        }

    }

    /// <summary>
    /// Pairs a parameter with a selection flag; EditParameterFromExt copies only items whose
    /// IsSelected is true and finds the target parameter by Name.
    /// </summary>
    public class ParameterExt : ViewModelBase
    {
        public bool _isSelected;
        private Parameter _parameter;
        private string _name;
        public bool IsSelected
        {get => _isSelected; set { _isSelected = value;  OnPropertyChanged("IsSelected"); } }
        public Parameter Parameter { get => _parameter; set { _parameter = value;  OnPropertyChanged("Parameter"); } }
        public string Name { get => _name; set { _name = value; OnPropertyChanged("Name"); } }
        /// <summary>
        /// Name is copied once from the definition, so assigning Parameter later leaves Name
        /// unchanged; new items start selected, so all are copied unless cleared.
        /// </summary>
        public ParameterExt(Parameter para)
        {
            Parameter = para;
            Name = Parameter.Definition.Name;
            IsSelected = true;
        }
    }

    /// <summary>
    /// One row of a per-element report, keyed by the element's Id and showing its name, report
    /// type, report text and message.
    /// </summary>
    public class ReportExtension : ViewModelBase
    {
        public ElementId _id;
        private string _name;
        private string _reportType;
        private string _report;
        private string _message;
        private string _color;
        public ElementId Id { get => _id; set { _id = value; OnPropertyChanged("Id"); } }
        public string Name { get => _name; set { _name = value; OnPropertyChanged("Name"); } }
        public string ReportType { get => _reportType; set { _reportType = value; OnPropertyChanged("ReportType"); } }
        public string Report { get => _report; set { _report = value; OnPropertyChanged("Report"); } }
        public string Message { get => _message; set { _message = value; OnPropertyChanged("Message"); } }
        public string Color { get => _color; set { _color = value; OnPropertyChanged("Color"); } }
        public ReportExtension(FamilyInstance tile, string reportType, string report, string message)
        {
            Id = tile.Id;
            Name = tile.Name;
            ReportType = reportType;
            Report = report;
            Message = message;
            // Equals is an exact, case-sensitive comparison, so only that literal ReportType turns
            // the row green; any other text, even one differing only in case or spacing, gives
            // red, and a null reportType throws here.
            if (ReportType.Equals("Ko lỗi"))
            {
                Color = "#00EE00";
            }
            else
            {
                Color = "#EE0000";
            }
           
        }
    }
}
