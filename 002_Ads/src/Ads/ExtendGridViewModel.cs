/*
 * Holds the state behind the grid-extension dialog: the picked grids, the document's levels, the
 * bottom and top level choices and two offset strings. The constructor resolves the picked
 * references and preselects the lowest and highest levels. ApplyMethod later adds each offset to
 * its level's elevation and applies the two heights to every grid in one transaction. Each setter
 * raises OnPropertyChanged so the bound controls follow changes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;

namespace Ads
{
    public class ExtendGridViewModel : ViewModelBase
    {
        /// <summary>
        /// These label and button texts are looked up from AToolLanguage once, when the view model
        /// is built.
        /// </summary>
        public string ExtendGrid8 { get; set; } = AToolLanguage.GetString("choosestart");
        public string ExtendGrid9 { get; set; } = AToolLanguage.GetString("toSettingOffset");
        public string ExtendGrid10 { get; set; } = AToolLanguage.GetString("choosend");
        public string ExtendGrid11 { get; set; } = AToolLanguage.GetString("toSettingOffset");
        public string ExtendGrid12 { get; set; } = AToolLanguage.GetString("acceptWork");
        public string Apply { get; set; } = AToolLanguage.GetString("acceptWork");
        public UIDocument UiDoc;
        public Document Doc;

        public List<Level> AllLevels { get; set; } = new List<Level>();
        public List<Grid> AllGrids { get; set; } = new List<Grid>();

        private Level _selectedLevelTop;

        public Level SelectedLevelTop
        {
            get => _selectedLevelTop;
            set
            {
                _selectedLevelTop = value;
                OnPropertyChanged(nameof(SelectedLevelTop));
            }
        }

        private Level _selectedLevelBottom;

        public Level SelectedLevelBottom
        {
            get => _selectedLevelBottom;
            set
            {
                _selectedLevelBottom = value;
                OnPropertyChanged(nameof(SelectedLevelBottom));
            }
        }

        private string _bottomOffset;

        public string BottomOffset
        {
            get => _bottomOffset;
            set
            {
                _bottomOffset = value;
                OnPropertyChanged(nameof(BottomOffset));
            }
        }

        private string _topOffset;

        public string TopOffset
        {
            get => _topOffset;
            set
            {
                _topOffset = value;
                OnPropertyChanged(nameof(TopOffset));
            }
        }

        public ExtendGridViewModel(UIDocument uiDoc, List<Reference> references)
        {
            UiDoc = uiDoc;
            Doc = UiDoc.Document;
            InitialData(references);
        }

        internal void InitialData(List<Reference> references)
        {
            foreach (var reference in references)
            {
                // The as cast yields null for an element that is not a Grid, and that null is
                // still added. SetVerticalExtents on it later throws and is counted as a failure.
                Grid grid = Doc.GetElement(reference) as Grid;
                AllGrids.Add(grid);
            }

            AllLevels = Doc.GetAllLevel();
            // With several levels, the first level at the lowest elevation becomes the bottom and
            // the first at the highest becomes the top. With one level both choices are that
            // level. An empty list would throw at AllLevels[0], which the command rules out before
            // building this view model.
            if (AllLevels.Count > 1)
            {
                SelectedLevelBottom = AllLevels.FirstOrDefault(le => le.Elevation.AlmostEqualTo(AllLevels.Min(l => l.Elevation)));
                SelectedLevelTop = AllLevels.FirstOrDefault(le => le.Elevation.AlmostEqualTo(AllLevels.Max(l => l.Elevation)));
            }
            else
            {
                SelectedLevelBottom = AllLevels[0];
                SelectedLevelTop = AllLevels[0];
            }

            // The defaults are strings so the text boxes can bind to them directly. They are
            // parsed only in ApplyMethod.
            BottomOffset = "0";
            TopOffset = "3000";
        }

        public bool ApplyMethod()
        {
            // BottomOffset is parsed into topffset and TopOffset into bottomffset, and that
            // pairing carries through below: BottomOffset shifts the bottom level and TopOffset
            // shifts the top level. Both must parse, or nothing changes and false keeps the dialog
            // open.
            var atopoffset = double.TryParse(BottomOffset, out double topffset);
            var abottomoffset = double.TryParse(TopOffset, out double bottomffset);
            if (atopoffset && abottomoffset)
            {
                // Level.Elevation is in Revit's internal feet, so each offset goes through
                // MmToFeet before it is added. With the defaults, ds is the bottom elevation plus
                // MmToFeet(0) and de is the top elevation plus MmToFeet(3000).
                var ds = SelectedLevelBottom.Elevation + AUnitUtils.MmToFeet(topffset);
                var de = SelectedLevelTop.Elevation + AUnitUtils.MmToFeet(bottomffset);
                int runnum = 0;
                int notrunnum = 0;
                Transaction tr = new Transaction(Doc);
                tr.Start("extend grids");
                foreach (var grid in AllGrids)
                {
                    // Each grid is tried on its own, so a grid that rejects the extents only
                    // raises notrunnum while the others are still changed in the same transaction.
                    try
                    {
                        grid.SetVerticalExtents(ds, de);
                        runnum++;
                    }
                    catch
                    {
                        notrunnum++;
                    }
                }
                tr.Commit();
                // The summary shows the changed and failed counts; for example, four picked grids
                // with one failure give 3 and 1.
                var message = AToolLanguage.GetString( "extendGridMsg2") + $"{runnum}\n" + AToolLanguage.GetString("extendGridMsg3") + $"{notrunnum}";
                System.Windows.Forms.MessageBox.Show(message, AToolLanguage.GetString("TBTitle"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Returning true lets the window close with DialogResult true, which is what makes
                // the command assimilate the transaction group.
                return true;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(AToolLanguage.GetString("extendGridMsg4"), AToolLanguage.GetString("errorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
