/*
 * Builds the view model behind a tool that turns picked family instances, such as doors, into
 * floors shaped from their visible plan lines. The constructor wires an external event to a
 * handler that holds this view model, then loads the floor types and takes any current selection
 * as the elements to process. PickObjects runs before the event is raised: it stores the progress
 * bar and prompts for elements only when none are queued. RunCommand then builds one floor per
 * queued element inside one transaction group and clears the queue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Threading;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Ads;

public class TaoLenCuaViewModel : ViewModelBase
{
    public global::Autodesk.Revit.UI.UIDocument UiDoc;

    public Document Doc;
    public FloorTypeLenCuaExtension SelectedFloorType { get; set; }

    public ExternalEvent ExEvent { get; set; }

    public ProgressBar ProgressBar1 { get; set; }
    public string Language { get; set; } = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("TGVuIGxow7Mp")));
    public ObservableCollection<FloorTypeLenCuaExtension> AllFloorType { get; set; } = new();
    /// <summary>
    /// Entered in millimetres and converted to feet before it is written as the floor's height
    /// above its level.
    /// </summary>
    public double Height { get; set; } = 0;

    /// <summary>
    /// Queue shared by LoadData, PickObjects and RunCommand; a non-empty queue makes PickObjects
    /// skip its prompt.
    /// </summary>
    List<Element> AllElementToRun { get; set; } = new();

    public TaoLenCuaViewModel(global::Autodesk.Revit.UI.UIDocument uiDoc)
    {
        var handler = new TaoLenCuaHandler();
        ExEvent = ExternalEvent.Create(handler);
        // The handler gets a back-reference so the external event can reach this view model.
        handler.ViewModel = this;
        UiDoc = uiDoc;
        Doc = UiDoc.Document;
        LoadData();
    }

    #region Method

    internal void LoadData()
    {
        try
        {
            var allFloorType = SimpleUtils.GetElements(Doc, typeof(FloorType), true, false).Cast<FloorType>()
                .Select(x => new FloorTypeLenCuaExtension(Doc, x))
                .OrderBy(x => x.Name).ToList();
            AllFloorType = new ObservableCollection<FloorTypeLenCuaExtension>(allFloorType);
            // The whole collection is replaced, not changed in place, so the binding must be told
            // the property changed.
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("QWxsRmxvb3JUeXBl")));
            // The alphabetically first floor type is preselected.
            SelectedFloorType = AllFloorType[0];
            if (UiDoc.Selection.GetElementIds().Any())
            {
                // A selection made before the window opened becomes the queue, so no pick prompt
                // appears.
                AllElementToRun = UiDoc.Selection.GetElementIds().Select(id => Doc.GetElement(id)).ToList();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("TGVuIGxow7Mp"))),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    internal void RunCommand()
    {
        // With an empty queue nothing is created and no message is shown.
        if (AllElementToRun.Any())
        {
            var ids = new List<ElementId>();
            // Each per-element transaction sits inside this group, and Assimilate merges them into
            // a single undo step.
            using var trans = new TransactionGroup(Doc, "Ads.TaoLenCua");
            trans.Start();
            var option = new Options();
            option.IncludeNonVisibleObjects = true;
            option.DetailLevel = ViewDetailLevel.Coarse;
            var total = 0;
            var err = 0;
            // Value is incremented before each element, so with 5 elements it goes 1..5 and ends
            // at Maximum.
            ProgressBar1.Maximum = AllElementToRun.Count;
            ProgressBar1.Value = 0;
            double value = 0;
            foreach (var elem in AllElementToRun)
            {
                value++;
                // Invoking at Background priority hands the progress update to the window's
                // dispatcher while the loop runs.
                ProgressBar1.Dispatcher.Invoke(() => ProgressBar1.Value = value, DispatcherPriority.Background);
                var inst = elem as FamilyInstance;
                //01. Lấy tất cả line hiển thị trên màn hình
                var lines = new List<Line>();
                if (inst != null)
                {
                    var elemGeo = inst.get_Geometry(option);
                    foreach (var obj in elemGeo)
                    {
                        if (obj is GeometryInstance geoInst)
                        {
                            foreach (var line1 in geoInst.GetInstanceGeometry())
                            {
                                // Only lines that are visible and report an Id of -1 are kept from
                                // the instance geometry.
                                if (line1 is Line { Visibility: Visibility.Visible, Id: -1 } line1a)
                                {
                                    lines.Add(line1a);
                                }
                            }
                        }
                    }
                }

                //02. Đưa line về mặt phảng
                var lines2 = TaoLenCuaLib.ProjectLinesToPlane(lines);

                //03. Tạo Curveloop
                var curveLoop = TaoLenCuaLib.CreateCurveLoops(lines2);
                using var trans2 = new Transaction(Doc, "Ads.TaoLenCua1");
                trans2.Start();
                var failureHandlingOptions = trans2.GetFailureHandlingOptions();
                failureHandlingOptions.SetFailuresPreprocessor(new DeleteWarningSuperTB());
                trans2.SetFailureHandlingOptions(failureHandlingOptions);
                // An exception from floor creation, the height parameter or the source-id step
                // counts as an error, and the transaction is still committed.
                try
                {
                    //04. Tạo sàn
                    var floor = Floor.Create(Doc, curveLoop, SelectedFloorType.FloorType?.Id, elem.LevelId);
                    if (floor != null)
                    {
                        var param = floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
                        // For example, a Height of 300 mm becomes about 0.984 ft.
                        param.Set(AUnitUtils.MmToFeet(Height));
                        ids.Add(floor.Id);
                    }

                    // This counts as a success whenever creation did not throw, even if it
                    // returned null.
                    total += 1;
                    //05. Tạo param id
                    TaoLenCuaLib.SetSourceIdParameter(floor, inst);
                }
                catch
                {
                    err += 1;
                }

                trans2.Commit();
            }

            // Clearing the queue makes the next PickObjects call prompt again.
            AllElementToRun = new List<Element>();
            MessageBox.Show($"Executed successful : {total} \n Errors : {err}",
                AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("TGVuIGxow7Mp"))),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            trans.Assimilate();
            // The new floors become the selection.
            UiDoc.Selection.SetElementIds(ids);
        }
    }

    internal void PickObjects(ProgressBar progressBar1)
    {
        ProgressBar1 = progressBar1;
        if (!AllElementToRun.Any())
        {
            try
            {
                // The pick is limited by DoorsSelectionFilter; cancelling raises an exception that
                // is swallowed, which leaves the queue empty.
                var collecPoints = UiDoc.Selection
                    .PickObjects(ObjectType.Element, new DoorsSelectionFilter(), "Chon cua");
                if (collecPoints.Any()) AllElementToRun = collecPoints.Select(x => Doc.GetElement(x)).ToList();
            }
            catch (Exception)
            {
            }
        }
    }

    #endregion
}
