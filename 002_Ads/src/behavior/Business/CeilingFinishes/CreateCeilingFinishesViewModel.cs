/*
 * View model for ceiling creation. The constructor takes the active Revit document and loads the
 * ceiling types. It restores the last mode, selected type and base offset from a JSON setting
 * file, or uses defaults when no file exists. BackupOffset and BackupAllCeilingType hold the
 * shared values for Pick and All modes, while each CeilingFinishParameterExtension row keeps its
 * own offset and type list for Parameter mode. CeilingBaseOffsetValue and AllCeilingType are what
 * the window displays, and the handlers copy them to or from the backups or the selected row,
 * depending on the mode. SaveSetting writes the shared values back to the file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    public class CreateCeilingFinishesViewModel : ViewModelBase
    {
        /// <summary>
        /// Static initializers run in declaration order, so PathFolder must stay above PathSetting,
        /// which is built from it.
        /// </summary>
        public static string PathFolder { get; set; } =
            System.IO.Path.Combine(new AConstraint(null).SettingFolder, "Create_Ceiling_Files");

        public static string PathSetting { get; set; } =
            System.IO.Path.Combine(PathFolder, "Revit_CeilingFinish_Setting.json");

        public ExternalCommandData CommandData;

        public UIApplication UiApp;

        public UIDocument UiDoc;

        public Document Doc;
        public CeilingFinishCeilingTypeExtension _selectedCeilingType;
        public List<CeilingFinishCeilingTypeExtension> _allCeilingType;
        public double _CeilingBaseOffsetValue = 0;

        public bool _radioButtonPick;
        public bool _radioButtonAll;
        public bool _radioButtonParameter;
        
        public bool _dtParameterIsEnable;
        public bool _btParameterIsEnable;
        
        public CeilingFinishParameterExtension _selectedParameterExtension;
        public string _notification;
        public double _percent;
        public double _pgValue;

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
            set { _pgValue = value;
                OnPropertyChanged(nameof(PgValue));
            }
        }
        public double Percent { get => _percent;
            set { _percent = value; OnPropertyChanged(nameof(Percent)); }}
        /// <summary>
        /// Filled by SelectRoom; empty when the user cancels or picks nothing.
        /// </summary>
        public List<Room> AllRoomsToPick { get; set; } 

        public List<CeilingFinishCeilingTypeExtension> AllCeilingType
        {
            get => _allCeilingType; 
            set
            {
                _allCeilingType = value;
                OnPropertyChanged(nameof(AllCeilingType));
            }
        }

        public CeilingFinishCeilingTypeExtension SelectedCeilingType
        {
            get => _selectedCeilingType; 
            set { _selectedCeilingType = value;
                OnPropertyChanged(nameof(SelectedCeilingType));
            }
        }

        public CeilingFinishParameterExtension SelectedParameterExtension
        {
            get => _selectedParameterExtension; 
            set {
                _selectedParameterExtension = value;
                OnPropertyChanged(nameof(SelectedParameterExtension));
            }
        }
        
        public double CeilingBaseOffsetValue {
            get => _CeilingBaseOffsetValue; 
            set
            {
                _CeilingBaseOffsetValue = value;
                OnPropertyChanged(nameof(CeilingBaseOffsetValue));
            }
        }

        public bool RadioButtonPick
        {
            get => _radioButtonPick; set {
                _radioButtonPick = value;
                OnPropertyChanged(nameof(RadioButtonPick));
            }
        }

        public bool RadioButtonAll
        {
            get => _radioButtonAll; set
            {
                _radioButtonAll = value;
                OnPropertyChanged(nameof(RadioButtonAll));
            }
        }

        public bool RadioButtonParameter
        {
            get => _radioButtonParameter; set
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
        
       public ObservableCollection<CeilingFinishParameterExtension> AllParameterTypeExtensions  {get; set; } = new ObservableCollection<CeilingFinishParameterExtension>();

       /// <summary>
       /// Offset for Pick and All modes, kept aside while Parameter mode shows a row's own offset
       /// in CeilingBaseOffsetValue.
       /// </summary>
       public double BackupOffset {get; set; }
       
       /// <summary>
       /// Both load paths set this to the same list instance as AllCeilingType, so selection
       /// changes made in Pick or All mode show through both properties.
       /// </summary>
       public List<CeilingFinishCeilingTypeExtension> BackupAllCeilingType {get; set; }

        public CreateCeilingFinishesViewModel(ExternalCommandData commandData)
        {
            CommandData = commandData;
            UiApp = CommandData.Application;
            UiDoc = UiApp.ActiveUIDocument;
            // Doc must be set before SetDefautRdAndCeilingTypes, which reads ceiling types from
            // it; an active UI document is required.
            Doc = UiDoc.Document;


            SetDefautRdAndCeilingTypes();
        }

        internal void AddParameter()
        {
            // Requires at least one existing row. The new row is built from the last row and
            // becomes the selection.
            var lastParameter = AllParameterTypeExtensions.Last();

            var paramToAdd = new CeilingFinishParameterExtension(Doc, lastParameter);

            AllParameterTypeExtensions.Add(paramToAdd);

            SelectedParameterExtension = paramToAdd;

            OnPropertyChanged(nameof(AllParameterTypeExtensions));
        }

        internal void SettingParameterActive()
        {
            // Pick and All modes show the shared backups and lock the parameter grid and its
            // button. Parameter mode unlocks them and selects the first row.
            if (RadioButtonAll || RadioButtonPick)
            {
                DtParameterIsEnable = false;
                BtParameterIsEnable = false;

                CeilingBaseOffsetValue = BackupOffset;
                AllCeilingType = BackupAllCeilingType;
            }
            else
            {
                DtParameterIsEnable = true;
                BtParameterIsEnable = true;
                
                SelectedParameterExtension = AllParameterTypeExtensions.First();
            }
        }

        internal void GetValueOnSelectedCeilingFinishParameter()
        {
            if (SelectedParameterExtension == null) return;
            // After this, AllCeilingType refers to the selected row's own list, so selection
            // changes made through it land in that row.
            CeilingBaseOffsetValue = SelectedParameterExtension.CeilingBaseOffsetValue;
            AllCeilingType = SelectedParameterExtension.AllCeilingType;
        }

        public void TextBoxKeyDown()
        {
            // lưu giá trị text box vào thuộc tính CeilingBaseOffsetValue
            if (RadioButtonParameter && SelectedParameterExtension != null)
            {
                // In Parameter mode, the displayed values are written back to the selected row.
                SelectedParameterExtension.CeilingBaseOffsetValue = CeilingBaseOffsetValue;
                SelectedParameterExtension.AllCeilingType = AllCeilingType;
            }

            // In Pick and All modes, the same values become the new shared backups instead.
            if (RadioButtonAll || RadioButtonPick)
            {
                BackupOffset = CeilingBaseOffsetValue;
                BackupAllCeilingType = AllCeilingType;
            }
        }
        
        internal void SetDefautRdAndCeilingTypes()
        {
            DirUtils.CreateDirectory(PathFolder);
            double floorBaseOffsetValue;
            CeilingFinishParameterExtension p;
            
            if (!System.IO.File.Exists(PathSetting))
            {
                // No setting file yet: the first ceiling type is selected, the offset is 2700 and
                // the window starts in Pick mode. The project must contain at least one ceiling
                // type, since First() throws on an empty list.
                AllCeilingType = SimpleUtils.GetElements(Doc, typeof(CeilingType), true, false)
                                  .Cast<CeilingType>()
                                  .Select(f => new CeilingFinishCeilingTypeExtension(Doc, f))
                                  .ToList();

                AllCeilingType.First().IsSelected = true;

                BackupAllCeilingType = AllCeilingType;
                
                BackupOffset = floorBaseOffsetValue = 2700;
                
                CeilingBaseOffsetValue = floorBaseOffsetValue;
                
                p = new CeilingFinishParameterExtension(Doc);
                
                AllParameterTypeExtensions.Add(p);
                
                OnPropertyChanged(nameof(AllParameterTypeExtensions));

                RadioButtonPick = true;
                RadioButtonAll = false;
                RadioButtonParameter = false;
                
                SettingParameterActive();
                return;
            }

            var rp = new SettingRepository<CreateCeilingFinishesSetting>();
            var setting = rp.GetSetting(PathSetting);

            AllCeilingType = SimpleUtils.GetElements(Doc, typeof(CeilingType), true, false)
                              .Cast<CeilingType>()
                              .Select(f => new CeilingFinishCeilingTypeExtension(Doc, f))
                              .ToList();

            // A saved name that no longer matches any type falls back to the first entry. For
            // example, a saved type that was later renamed selects the first type.
            if (!AllCeilingType.Any(t => t.Name.Equals(setting.SelectedCeilingTypeName)))
            {
                AllCeilingType.First().IsSelected = true;
            }
            else
            {
                // The Any check above guarantees a match, so the null-forgiving operator holds.
                AllCeilingType.FirstOrDefault(t => t.Name.Equals(setting.SelectedCeilingTypeName))!.IsSelected =
                    true;
            }
            
            BackupAllCeilingType = AllCeilingType;
            
            BackupOffset = floorBaseOffsetValue = setting.CeilingBaseOffsetValue;
            
                
            CeilingBaseOffsetValue = floorBaseOffsetValue;

            // Both load paths start with exactly one parameter row, which RemoveRow and
            // AddParameter rely on.
            p = new CeilingFinishParameterExtension(Doc);
                
            AllParameterTypeExtensions.Add(p);
            
            OnPropertyChanged(nameof(AllParameterTypeExtensions));
            
            RadioButtonPick = setting.RadioButtonPick;
            RadioButtonAll = setting.RadioButtonAll;
            RadioButtonParameter = setting.RadioButtonParameter;
            
             
            // Applies the restored mode: the grid is unlocked, or in Pick or All the backup values
            // are applied again.
            SettingParameterActive();
        }

        internal void SaveSetting()
        {
            try
            {
                // Same folder as PathFolder, created again in case it was removed after startup.
                var setDir =
                    System.IO.Path.Combine(new AConstraint(null).SettingFolder, "Create_Ceiling_Files");
                DirUtils.CreateDirectory(setDir);

                var rp = new SettingRepository<CreateCeilingFinishesSetting>();
                var setting = new CreateCeilingFinishesSetting();
                // Outside Parameter mode, the displayed values are the shared ones. In Parameter
                // mode they belong to a row, so the backups are saved instead, and the file always
                // holds the Pick/All state plus the active mode.
                if (!RadioButtonParameter)
                {
                    // Null when no type is selected; on the next load that name matches nothing
                    // and the first type is chosen.
                    setting.SelectedCeilingTypeName = AllCeilingType.FirstOrDefault(w => w.IsSelected)?.Name;
                    
                    setting.RadioButtonPick = RadioButtonPick;
                    setting.RadioButtonAll = RadioButtonAll;
                    setting.RadioButtonParameter = RadioButtonParameter;
                    setting.CeilingBaseOffsetValue = CeilingBaseOffsetValue;
                }
                else
                {
                   
                    setting.SelectedCeilingTypeName = BackupAllCeilingType.FirstOrDefault(w => w.IsSelected)?.Name;
                    
                    setting.RadioButtonPick = RadioButtonPick;
                    setting.RadioButtonAll = RadioButtonAll;
                    setting.RadioButtonParameter = RadioButtonParameter;
                    setting.CeilingBaseOffsetValue = BackupOffset;
                }
                
                rp.SaveSetting(setting, PathSetting);
            }
            catch (Exception e)
            {
                // Failures are shown to the user rather than thrown, so callers such as the close
                // handler carry on.
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        internal void SelectRoom()
        {
            // The list is reset before picking, so a cancelled selection, which Revit reports with
            // an exception caught below, leaves it empty instead of holding the previous pick.
            AllRoomsToPick = new List<Room>();
            try
            {
                var refs =
                    UiDoc.Selection.PickObjects(ObjectType.Element, new RoomSelectionFilter(), "Chọn Room");

                // The cast relies on RoomSelectionFilter letting only rooms be picked.
                AllRoomsToPick = refs.Select(r => Doc.GetElement(r)).Cast<Room>().ToList();
            }
            catch
            {
                // none
            }
        }
    }
}
