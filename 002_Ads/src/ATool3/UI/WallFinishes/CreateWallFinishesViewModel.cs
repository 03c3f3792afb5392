/*
 * Holds the state of a Revit wall finish dialog and switches it between three modes: pick rooms,
 * all rooms, and per-parameter rows. In pick or all mode, the height, base offset and wall type
 * list come from the Backup properties. In parameter mode they come from the selected
 * WallFinishParameterExtension row, and TextBoxKeyDown writes edits back to whichever source is
 * active. The constructor runs InitWinodw to fill the wall types, one parameter row and the mode
 * flags from the settings file or from defaults. WriteInit saves the state back, and OkBt_Click
 * collects the rooms to process.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Newtonsoft;
using Newtonsoft.Json;
using View = Autodesk.Revit.DB.View;
using Ads;

namespace ATool3.UI.WallFinishes;

public class CreateWallFinishesViewModel : ViewModelBase
{
    public UIDocument UiDoc;
    public Document Doc;
    /// <summary>
    /// Rows of parameter mode. The window's handlers keep at least one row here, and AddNewRow and
    /// RadioBtClick depend on that, because Last and First throw on an empty collection.
    /// </summary>
    public ObservableCollection<WallFinishParameterExtension> AllParameterTypeExtensions { get; set; } = [];

    public WallFinishWallTypeExtension _selectedWalltype;
    public List<WallFinishWallTypeExtension> _allWallType;
    private string _wallHeightValue;
    private string _WallBaseOffsetValue;
    private bool _radioButtonPick;
    private bool _radioButtonAll;
    private bool _radioButtonParameter;
    private bool _dtParameterIsEnable;
    private bool _btParameterIsEnable;
    private WallFinishParameterExtension _selectedParameterExtension;
    private ListCollectionView _collectionView;
    private string _notification;
    private double _percent;
    private double _pgValue;

    public List<WallFinishWallTypeExtension> AllWallType
    {
        get => _allWallType;
        set
        {
            _allWallType = value;
            OnPropertyChanged(nameof(AllWallType));
        }
    }

    public WallFinishWallTypeExtension SelectedWalltype
    {
        get => _selectedWalltype;
        set
        {
            _selectedWalltype = value;
            OnPropertyChanged(nameof(SelectedWalltype));
        }
    }

    public WallFinishParameterExtension SelectedParameterExtension
    {
        get => _selectedParameterExtension;
        set
        {
            _selectedParameterExtension = value;
            OnPropertyChanged(nameof(SelectedParameterExtension));
        }
    }


    public string WallHeightValue
    {
        get => _wallHeightValue;
        set
        {
            _wallHeightValue = value;
            OnPropertyChanged(nameof(WallHeightValue));
        }
    }

    public string WallBaseOffsetValue
    {
        get => _WallBaseOffsetValue;
        set
        {
            _WallBaseOffsetValue = value;
            OnPropertyChanged(nameof(WallBaseOffsetValue));
        }
    }

    public bool RadioButtonPick
    {
        get => _radioButtonPick;
        set
        {
            _radioButtonPick = value;
            OnPropertyChanged(nameof(RadioButtonPick));
        }
    }

    public bool RadioButtonAll
    {
        get => _radioButtonAll;
        set
        {
            _radioButtonAll = value;
            OnPropertyChanged(nameof(RadioButtonAll));
        }
    }

    public bool RadioButtonParameter
    {
        get => _radioButtonParameter;
        set
        {
            _radioButtonParameter = value;
            OnPropertyChanged(nameof(RadioButtonParameter));
        }
    }

    public bool DtParameterIsEnable
    {
        get => _dtParameterIsEnable;
        set
        {
            _dtParameterIsEnable = value;
            OnPropertyChanged(nameof(DtParameterIsEnable));
        }
    }

    public bool BtParameterIsEnable
    {
        get => _btParameterIsEnable;
        set
        {
            _btParameterIsEnable = value;
            OnPropertyChanged(nameof(BtParameterIsEnable));
        }
    }

    /// <summary>
    /// Settings file read by InitWinodw and written by WriteInit, inside the AddRoomSetting
    /// subfolder. As a property initializer it is set before the constructor body calls InitWinodw.
    /// </summary>
    public string PathSetting { get; set; } 
        = Path.Combine(new AConstraint(null).SettingFolder,
            "AddRoomSetting", "CreateWallFinishesSetting.ini");

    /// <summary>
    /// Pick and all mode values, kept apart from the parameter rows so that switching to parameter
    /// mode and back restores them.
    /// </summary>
    public string BackupHeight { get; set; }
    public string BackupOffset { get; set; }
    public List<WallFinishWallTypeExtension> BackupAllWallType { get; set; }

    public string Notification
    {
        get => _notification;
        set
        {
            _notification = value;
            OnPropertyChanged(nameof(Notification));
        }
    }
    public double PgValue
    {
        get => _pgValue;
        set
        {
            _pgValue = value;
            OnPropertyChanged(nameof(PgValue));
        }
    }
    
    public double Percent
    {
        get => _percent;
        set
        {
            _percent = value;
            OnPropertyChanged(nameof(Percent));
        }
    }
    
    /// <summary>
    /// Rooms chosen by OkBt_Click; the list is empty when the pick is cancelled or fails.
    /// </summary>
    public List<Room> AllRoomsToPick {get; set; }

    public CreateWallFinishesViewModel(UIDocument uiDoc)
    {
        UiDoc= uiDoc;
        Doc = UiDoc.Document;
        InitWinodw();
    }

    /// <summary>
    /// Appends a row built from the current last row and selects it. At least one row must exist,
    /// because Last throws on an empty collection.
    /// </summary>
    internal void AddNewRow()
    {
        var lastRow = AllParameterTypeExtensions.Last();
        var newRow = new WallFinishParameterExtension(Doc, lastRow);
        AllParameterTypeExtensions.Add(newRow);
        SelectedParameterExtension = newRow;
        OnPropertyChanged(nameof(AllParameterTypeExtensions));
    }

    /// <summary>
    /// Pick and all modes disable the parameter grid and its button and restore the fields from the
    /// Backup values. Parameter mode enables them and selects the first row. Setting
    /// SelectedParameterExtension here does not copy the row's values into the fields;
    /// ParameterSelectionChanged does that.
    /// </summary>
    internal void RadioBtClick()
    {
        if (RadioButtonPick || RadioButtonAll)
        {
            DtParameterIsEnable = false;
            BtParameterIsEnable = false;
            WallBaseOffsetValue = BackupOffset;
            WallHeightValue = BackupHeight;
            AllWallType = BackupAllWallType;
        }
        else
        {
            DtParameterIsEnable = true;
            BtParameterIsEnable = true;
            SelectedParameterExtension = AllParameterTypeExtensions.First();
        }
    }

    /// <summary>
    /// Loads the selected row's height, offset and wall type list into the bound fields. A null
    /// selection, such as after the grid is unselected, leaves the fields unchanged.
    /// </summary>
    internal void ParameterSelectionChanged()
    {
        if (SelectedParameterExtension !=null)
        {
            WallHeightValue = SelectedParameterExtension.WallHeightValue;
            WallBaseOffsetValue = SelectedParameterExtension.WallBaseOffsetValue;
            AllWallType = SelectedParameterExtension.AllWallType;
        }
    }
    
    /// <summary>
    /// Stores the edited fields back into their source: the selected row in parameter mode, or the
    /// Backup properties in pick or all mode. AllWallType is stored by reference, so afterwards the
    /// row or backup shares the same list object as the field.
    /// </summary>
    public void TextBoxKeyDown()
    {
        if (RadioButtonParameter && SelectedParameterExtension != null)
        {
            SelectedParameterExtension.WallHeightValue = WallHeightValue;
            SelectedParameterExtension.WallBaseOffsetValue = WallBaseOffsetValue;
            SelectedParameterExtension.AllWallType = AllWallType;
        }

        if (RadioButtonAll || RadioButtonPick)
        {
            BackupHeight = WallHeightValue;
            BackupOffset = WallBaseOffsetValue;
            BackupAllWallType = AllWallType;
        }
    }

    /// <summary>
    /// Builds the initial state: the wall type list with one type selected, the height and offset,
    /// one parameter row and the mode flags, then applies the mode through RadioBtClick. The
    /// document needs at least one wall type, since First throws otherwise.
    /// </summary>
    internal void InitWinodw()
    {
        if (!File.Exists(PathSetting))
        {
            AllWallType = AWallUtils.GetAllWallType(Doc)
                .Select(w => new WallFinishWallTypeExtension(Doc, w))
                .ToList();
            AllWallType.First().IsSelected = true;
            // Both properties now point to the same list, so checkbox changes made in pick or all
            // mode are also seen through BackupAllWallType.
            BackupAllWallType = AllWallType;
            WallBaseOffsetValue = "0";
            WallHeightValue = "";
            BackupOffset = "0";
            BackupHeight = "";
            var newRow = new WallFinishParameterExtension(Doc);
            AllParameterTypeExtensions.Add(newRow);
            OnPropertyChanged(nameof(AllParameterTypeExtensions));
            RadioButtonPick = true;
            RadioButtonAll = false;
            RadioButtonParameter = false;
            RadioBtClick();
        }
        else
        {
            var repository = new SettingRepository<CreateWallFinishesSetting>();
            var setting = repository.GetSetting(PathSetting);
            AllWallType = AWallUtils.GetAllWallType(Doc)
                .Select(w => new WallFinishWallTypeExtension(Doc, w))
                .ToList();

            // If the saved wall type name matches no type in the document, for example because it
            // is null, the first type is selected instead.
            if (!AllWallType.Any(t => t.Name.Equals(setting.SelectedWallTypeName)))
            {
                AllWallType.First().IsSelected = true;
            }
            else
            {
                AllWallType.FirstOrDefault(t => t.Name.Equals(setting.SelectedWallTypeName)).IsSelected = true;
            }

            BackupAllWallType = AllWallType;
            // Missing or empty saved values fall back to an offset of "0" and an empty height.
            if (string.IsNullOrEmpty(setting.WallBaseOffsetValue))
            {
                WallBaseOffsetValue = "0";
                BackupOffset = "0";
            }
            else
            {
                WallBaseOffsetValue = setting.WallBaseOffsetValue;
                BackupOffset = setting.WallBaseOffsetValue;
            }

            if (string.IsNullOrEmpty(setting.WallHeightValue))
            {
                WallHeightValue = "";
                BackupHeight = "";
            }
            else
            {
                WallHeightValue = setting.WallHeightValue;
                BackupHeight = setting.WallHeightValue;
            }

            // Parameter rows are not read from the file; a single new row is added each time.
            var newRow = new WallFinishParameterExtension(Doc);
            AllParameterTypeExtensions.Add(newRow);
            OnPropertyChanged(nameof(AllParameterTypeExtensions));
            RadioButtonPick = setting.RadioButtonPick;
            RadioButtonAll = setting.RadioButtonAll;
            RadioButtonParameter = setting.RadioButtonParameter;
            RadioBtClick();
        }
    }

    /// <summary>
    /// Saves the dialog state to PathSetting. In parameter mode the fields hold the selected row's
    /// values, so the Backup values are saved instead; this keeps the file storing the pick or all
    /// values, and parameter rows are not saved. Errors are shown in a message box rather than
    /// thrown.
    /// </summary>
    internal void WriteInit()
    {
        try
        {
            // Creates the settings subfolder first so SaveSetting has a folder to write into on
            // first use.
            DirUtils.EnsureDirectoryExists(Path.Combine(new AConstraint(null).SettingFolder,
                "AddRoomSetting"));
            var repository = new SettingRepository<CreateWallFinishesSetting>();
            var setting = new CreateWallFinishesSetting();
            if (RadioButtonParameter)
            {
                // A null name, which occurs when no type is selected, is later read by InitWinodw
                // as not found and falls back to the first type.
                setting.SelectedWallTypeName = BackupAllWallType.FirstOrDefault((w) => w.IsSelected)?.Name;
                setting.RadioButtonPick = RadioButtonPick;
                setting.RadioButtonAll = RadioButtonAll;
                setting.RadioButtonParameter = RadioButtonParameter;
                setting.WallBaseOffsetValue = BackupOffset;
                setting.WallHeightValue = BackupHeight;
            }
            else
            {
                setting.SelectedWallTypeName = AllWallType.FirstOrDefault((w) => w.IsSelected)?.Name;
                setting.RadioButtonPick = RadioButtonPick;
                setting.RadioButtonAll = RadioButtonAll;
                setting.RadioButtonParameter = RadioButtonParameter;
                setting.WallBaseOffsetValue = WallBaseOffsetValue;
                setting.WallHeightValue = WallHeightValue;
            }

            repository.SaveSetting(setting, PathSetting);
        }
        catch (Exception e)
        {
            MessageBox.Show((e.ToString()));
        }
    }

    /// <summary>
    /// Resets AllRoomsToPick, lets the user pick elements in the Revit view through
    /// RoomSelectionFilter, and turns the references into rooms. Revit throws when the user cancels
    /// the pick. The empty catch turns that into an empty list, which Create_OnClick treats as
    /// nothing to do.
    /// </summary>
    internal void OkBt_Click()
    {
        AllRoomsToPick = new List<Room>();
        try
        {
            var rooms = UiDoc.Selection.PickObjects(ObjectType.Element, new RoomSelectionFilter(), "Pick rooms");
            AllRoomsToPick = rooms.Select((Reference r)=>Doc.GetElement(r)).Cast<Room>().ToList();
        }
        catch
        {
        }
    }
}
