/*
 * Holds the state of the grid dialog and builds a rectangular grid system from it. Init loads the
 * active view's grids, seeds one X row "A" and one Y row "1" at zero spacing, and selects the
 * first grid type. The AddLast methods append a row named after the current last row. CreateGrids
 * asks for a centre point, creates the first X and Y grids, then copies the previous grid by each
 * later row's spacing, so spacings add up along each axis. CheckGridName reports whether any row
 * name clashes with an existing grid.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Ads
{
    public class CreateGridsViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;
        /// <summary>
        /// Filled from the active view in Init. It is read only by CheckGridName.
        /// </summary>
        public List<Grid> AllGrids { get; set; }

        public ObservableCollection<XExtension> AllXExtensions { get; set; } = new ObservableCollection<XExtension>();
        public ObservableCollection<XExtension> SelectedXExtensions { get; set; } = new ObservableCollection<XExtension>();

        public ObservableCollection<YExtension> AllYExtensions { get; set; } = new ObservableCollection<YExtension>();
        public ObservableCollection<YExtension> SelectedYExtensions { get; set; } = new ObservableCollection<YExtension>();

        public List<GridType> AllGridTypes { get; set; } = new List<GridType>();

        private GridType _selectedGridType;
        public GridType SelectedGridType 
        {
            get => _selectedGridType;
            set 
            {
                _selectedGridType = value;
                OnPropertyChanged("SelectedGridType");
            }
        }

        public CreateGridsViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            Init();
        }

        internal void Init()
        {
            AllGrids = GridUltil.GetAllActiveViewGrids(Doc, false);
            AllXExtensions.Add(new XExtension("A", 0));
            AllYExtensions.Add(new YExtension("1", 0));
            AllGridTypes = GridUltil.GetAllGridTypes(Doc);
            // Needs at least one grid type in the document, since First throws on an empty list.
            SelectedGridType = AllGridTypes.First();
        }

        /// <summary>
        /// Appends an X row that copies the last row's spacing, so a last row "A" at 6000 gives a
        /// new row at 6000. Last needs a non-empty list, which Init makes sure of.
        /// </summary>
        internal void AddLastXExtensions()
        {
            string name = AllXExtensions.Last().Name;
            double value = AllXExtensions.Last().Space;
            // Names that parse as Int32, such as "12" or "-3", go through NextNumberString. Names
            // matching the letters-only pattern, such as "AB", go through NextLetter. Anything
            // else, such as "A1" or an empty string, is copied unchanged.
            bool isNum = Int32.TryParse(name, out _);
            string newName = "";
            if (isNum)
            {
                newName = StringUtils.NextNumberString(name, 1);
            }
            else
            {
                bool isAZ = Regex.IsMatch(name, "^[a-zA-Z]+$");
                if (isAZ)
                {
                    newName = StringUtils.NextLetter(name, 1).ToString();
                }
                else
                {
                    newName = name;
                }
            }
            AllXExtensions.Add(new XExtension(newName, value));
        }

        /// <summary>
        /// Mirrors AddLastXExtensions for the Y list.
        /// </summary>
        internal void AddLastYExtensions()
        {
            string name = AllYExtensions.Last().Name;
            double value = AllYExtensions.Last().Space;
            bool isNum = Int32.TryParse(name, out _);
            string newName = "";
            if (isNum)
            {
                newName = StringUtils.NextNumberString(name, 1);
            }
            else
            {
                bool isAZ = Regex.IsMatch(name, "^[a-zA-Z]+$");
                if (isAZ)
                {
                    newName = StringUtils.NextLetter(name, 1).ToString();
                }
                else
                {
                    newName = name;
                }
            }
            AllYExtensions.Add(new YExtension(newName, value));
        }

        internal bool CreateGrids()
        {
            bool isCreated = true;

            // The point is picked before the transaction opens. If the user cancels the pick, the
            // Revit API throws, and nothing is created.
            XYZ point = UiDoc.Selection.PickPoint(ObjectSnapTypes.None, "Chọn tâm để tạo lưới");
            List<Grid> grids = new List<Grid>();
            using (Transaction trans = new Transaction(Doc))
            {
                trans.Start("Create Grids");

                // Create Grids
                Grid firstX = CreateXGrid(point, AUnitUtils.MmToFeet(1800));
                Grid firstY = CreateYGrid(point, AUnitUtils.MmToFeet(1800));
                // If either first grid fails, the whole transaction is rolled back, so no grids
                // are kept and the method returns false.
                if (firstX == null || firstY == null)
                {
                    trans.RollBack();
                    return false;
                }
                grids.Add(firstX);
                grids.Add(firstY);
                ElementId Xid = firstX.Id;
                // X grids run along the X axis and are copied along BasisY. Xid moves to each new
                // copy, so every Space is measured from the previous grid. Spacings 0, 6000 and
                // 4000 place grids at +0, +6000 and +10000 mm.
                foreach (var xExtensions in AllXExtensions)
                {
                    try
                    {
                        // The first row is skipped because firstX already stands for it.
                        if (xExtensions != AllXExtensions.First())
                        {
                            ElementId newWallId = ElementTransformUtils.CopyElement(Doc, Xid, XYZ.BasisY * AUnitUtils.MmToFeet(xExtensions.Space)).First();
                            if (Doc.GetElement(newWallId) is Grid newWall)
                            {
                                // If naming, typing or copying throws, the row is skipped and Xid
                                // keeps the earlier grid, so the next spacing is measured from
                                // that grid.
                                newWall.Name = xExtensions.Name;
                                ParameterUtils.SetValue(newWall.LookupParameter("Type"), SelectedGridType.Id);
                                grids.Add(newWall);
                            }

                            Xid = newWallId;
                        }
                    }
                    catch
                    {
                    }
                }

                // Y grids run along the Y axis and are copied along BasisX, with the same chaining
                // as the X grids.
                ElementId Yid = firstY.Id;
                foreach (var yExtensions in AllYExtensions)
                {
                    try
                    {
                        if (yExtensions != AllYExtensions.First())
                        {
                            ElementId newWallId = ElementTransformUtils.CopyElement(Doc, Yid, XYZ.BasisX * AUnitUtils.MmToFeet(yExtensions.Space)).First();
                            if (Doc.GetElement(newWallId) is Grid newWall)
                            {
                                newWall.Name = yExtensions.Name;
                                ParameterUtils.SetValue(newWall.LookupParameter("Type"), SelectedGridType.Id);
                                grids.Add(newWall);
                            }

                            Yid = newWallId;
                        }
                    }
                    catch
                    {
                    }
                }

                // One commit covers both first grids and all their copies.
                trans.Commit();
            }

            // The count includes the two first grids plus each copy that was added.
            System.Windows.Forms.MessageBox.Show("Đã tạo " + grids.Count.ToString() + " lưới", SolvoRoLanguage.GetString("notification"), MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Any path that reaches this line returns true.
            return isCreated;
        }

        /// <summary>
        /// Creates the first X grid at the point's Y, spanning from X minus khoangCach to X plus
        /// khoangCach plus all Y spacings. With 1800 mm and Y spacings 0 and 6000, the grid spans
        /// from -1800 to +7800 mm around the point, so it passes every Y grid by the same margin.
        /// Any exception returns null.
        /// </summary>
        internal Grid CreateXGrid(XYZ point, double khoangCach)
        {
            try
            {
                XYZ startPoint = new XYZ(point.X - khoangCach, point.Y, 0);
                double totalDis = khoangCach;
                foreach (var yExtensions in AllYExtensions)
                {
                    totalDis += AUnitUtils.MmToFeet(yExtensions.Space);
                }
                XYZ endPoint = new XYZ(point.X + totalDis, point.Y, 0);
                Line newLine = Line.CreateBound(startPoint, endPoint);
                Grid newGrid = Grid.Create(Doc, newLine);
                newGrid.Name = AllXExtensions.First().Name;
                ParameterUtils.SetValue(newGrid.LookupParameter("Type"), SelectedGridType.Id);
                return newGrid;
            }
            catch (Exception)
            {
                return null;
            }
           
        }

        /// <summary>
        /// Mirror of CreateXGrid: a line at the point's X along Y, lengthened by the sum of the X
        /// spacings, named after the first Y row.
        /// </summary>
        internal Grid CreateYGrid(XYZ point, double khoangCach)
        {
            try
            {
                XYZ startPoint = new XYZ(point.X, point.Y - khoangCach, 0);
                double totalDis = khoangCach;
                foreach (var xExtensions in AllXExtensions)
                {
                    totalDis += AUnitUtils.MmToFeet(xExtensions.Space);
                }
                XYZ endPoint = new XYZ(point.X, point.Y + totalDis, 0);
                Line newLine = Line.CreateBound(startPoint, endPoint);
                Grid newGrid = Grid.Create(Doc, newLine);
                newGrid.Name = AllYExtensions.First().Name;
                ParameterUtils.SetValue(newGrid.LookupParameter("Type"), SelectedGridType.Id);
                return newGrid;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true when no X or Y row name exactly equals the name of a grid loaded in Init
        /// (the comparison is case-sensitive). It also returns true when no grids were loaded. Each
        /// break leaves only its own loop, and the second loop can only set the result to false
        /// again.
        /// </summary>
        public bool CheckGridName()
        {
            bool isFree = true;
            if (AllGrids != null && AllGrids.Any())
            {
                foreach (XExtension xGrid in AllXExtensions)
                {
                    if (AllGrids.Exists(g => g.Name.Equals(xGrid.Name)))
                    {
                        isFree = false; // Grid name already exists, break out of the loop
                        break;
                    }
                }
                foreach (YExtension yGrid in AllYExtensions)
                {
                    if (AllGrids.Exists(g => g.Name.Equals(yGrid.Name)))
                    {
                        isFree = false; // Grid name already exists, break out of the loop
                        break;
                    }
                }
            }
            return isFree;
        }
    }
}
