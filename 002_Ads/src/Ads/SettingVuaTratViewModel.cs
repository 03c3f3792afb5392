/*
 * Builds wall-type and floor-type lists from the Revit document, wrapping each type in an
 * extension object, and marks one entry of each list as selected. Which entry is marked depends on
 * the JSON settings file at PathSetting: if the file exists and a saved name matches, that entry
 * is marked, otherwise the first entry is. The constructor calls LoadSetting at once. SaveSetting
 * writes the selected names and the two flags back to the same path. Each property raises a change
 * notification so that bound views refresh.
 */
using System.IO;
using Autodesk.Revit.UI;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Ads;

public class SettingVuaTratViewModel : ViewModelBase
{
    public UIDocument UiDoc;
    public Document Doc;
    private List<WallTypeExtension> _allWallType;
    private List<FloorTypeExtension> _allFloorType;
    private WallTypeExtension _selectedWalltype;
    private FloorTypeExtension _selectedFloortype;
    private bool _autoEdit;
    private bool _showWallFloor;
    /// <summary>
    /// LoadSetting and SaveSetting both use this path, so a saved setting is read back on the next
    /// load.
    /// </summary>
    public string PathSetting = Path.Combine(new AConstraint().SettingFolder, "TaoVuaTrat", "SettingVuaTrat.json");

    public List<WallTypeExtension> AllWallType
    {
        get => _allWallType;
        set
        {
            _allWallType = value;
            OnPropertyChanged("AllWallType");
        }
    }

    public WallTypeExtension SelectedWallType
    {
        get => _selectedWalltype;
        set
        {
            _selectedWalltype = value;
            OnPropertyChanged("SelectedWallType");
        }
    }

    public List<FloorTypeExtension> AllFloorType
    {
        get => _allFloorType;
        set
        {
            _allFloorType = value;
            OnPropertyChanged("AllFloorType");
        }
    }

    public FloorTypeExtension SelectedFloorType
    {
        get => _selectedFloortype;
        set
        {
            _selectedFloortype = value;
            OnPropertyChanged("SelectedFloorType");
        }
    }

    public bool AutoEdit
    {
        get => _autoEdit;
        set
        {
            _autoEdit = value;
            OnPropertyChanged("AutoEdit");
        }
    }

    public bool ShowWallFloor
    {
        get => _showWallFloor;
        set
        {
            _showWallFloor = value;
            OnPropertyChanged("ShowWallFloor");
        }
    }
    public SettingVuaTratViewModel(UIDocument uiDoc)
    {
        UiDoc = uiDoc;
        // Doc must be set before LoadSetting runs, because the type lists are queried from it.
        Doc = UiDoc.Document;
        LoadSetting();
    }

    internal void LoadSetting()
    {
        // The folder is created before anything else, so that a later save to PathSetting has a
        // directory to write into.
        DirUtils.CreateFolderIfNotExist(Path.Combine(new AConstraint().SettingFolder, "TaoVuaTrat"));
        if (!File.Exists(PathSetting))
        {
            AllWallType = AWallUtils.GetAllWallType(Doc).Select(w => new WallTypeExtension(Doc, w)).ToList();
            AllWallType.First().IsSelected = true;

            AllFloorType = FloorUtils.GetAllFloorType(Doc).Select(w => new FloorTypeExtension(Doc, w)).ToList();
            AllFloorType.First().IsSelected = true;

            // These are the defaults used when no settings file exists yet.
            AutoEdit = true;
            ShowWallFloor = true;
        }
        else
        {
            var repo = new SettingRepository<TaoVuaTratSetting>();
            var setting = repo.GetSetting(PathSetting);
            AllWallType = AWallUtils.GetAllWallType(Doc).Select(w => new WallTypeExtension(Doc, w)).ToList();
            AllFloorType = FloorUtils.GetAllFloorType(Doc).Select(w => new FloorTypeExtension(Doc, w)).ToList();
            AutoEdit = setting.AutoEditWallFloor;
            ShowWallFloor = setting.ShowWallFloor;

            // The match uses string.Equals, so it is case-sensitive. If the saved name is "Wall A"
            // and the document only has "wall a", nothing matches and the first wall type is
            // selected instead.
            if (AllWallType.Any(t => t.Name.Equals(setting.SelectedWallTypeName)) == false)
            {
                AllWallType.First().IsSelected = true;
            }
            else
            {
                // FirstOrDefault cannot return null here, since Any has just confirmed a match. If
                // two types share the name, only the first is marked.
                AllWallType.FirstOrDefault(t => t.Name.Equals(setting.SelectedWallTypeName)).IsSelected = true;
            }

            if (AllFloorType.Any(t => t.Name.Equals(setting.SelectedFloorTypeName)) == false)
            {
                AllFloorType.First().IsSelected = true;
            }
            else
            {
                AllFloorType.FirstOrDefault(t => t.Name.Equals(setting.SelectedFloorTypeName)).IsSelected = true;
            }
        }
    }

    internal void SaveSetting()
    {
        try
        {
            var repo = new SettingRepository<TaoVuaTratSetting>();
            var settingToSave = new TaoVuaTratSetting
            {
                SelectedWallTypeName = AllWallType.FirstOrDefault(w => w.IsSelected)?.Name,
                SelectedFloorTypeName = AllFloorType.FirstOrDefault(w => w.IsSelected)?.Name,
                AutoEditWallFloor = AutoEdit,
                ShowWallFloor = ShowWallFloor,
            };
            // Any exception while building or writing the setting is swallowed, so the previous
            // file, if any, stays unchanged.
            repo.SaveSetting(settingToSave, PathSetting);
        }
        catch
        {
            // ignored
        }
    }
}
