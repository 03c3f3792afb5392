/*
 * Copies the value of one named parameter into another on each element in a chosen scope. Execute
 * checks the license and shows TransferParameterWindow modally around a
 * TransferParameterViewModel. The view model's constructor gathers source and target parameter
 * names from one element per category name and picks a default scope from the current selection.
 * TransferParameter gathers the elements for the chosen scope and writes the values inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class TransferParameterCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                // If the license check fails, the command returns Failed before any window or view
                // model is created.
                var check = LicenseUtils.ValidateLicense(GetType().Name);
                if (!check)
                {
                    return Result.Failed;
                }
                
                var uiApp = commandData.Application;
                var uiDoc = uiApp.ActiveUIDocument;
                var viewModel = new TransferParameterViewModel(uiDoc);
                var win = new TransferParameterWindow(viewModel);
                win.ShowDialog();
                LicenseUtils.CheckStatusFormDataFileUsage(GetType().Name);
                return Result.Succeeded;
            }
        }
    }

    public class TransferParameterViewModel : ViewModelBase
    {
        public Document Doc;
        public UIDocument UiDoc;

        public TransferParameterViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            RvtVersion = UiDoc.Application.Application.VersionNumber;
            var listElementsSelection = UiDoc.Selection.GetElementIds().ToList();
            // A non-empty selection makes the selection the default scope, and otherwise the
            // current view is. IsEntireProject is never set to true here, so it starts false
            // either way.
            if (listElementsSelection.Count != 0)
            {
                IsCurrentSelection = true;
                IsEntireProject = false;
                IsCurrentView = false;
            }
            else
            {
                IsCurrentView = true;
            }
            // The name lists come from one element per category name, the first one
            // EqualityComparerCategory keeps, so only parameters present on those elements appear.
            // The null-category filter also keeps that comparer from reading a null Category.
            var listElements = new FilteredElementCollector(Doc).WhereElementIsNotElementType().Where(e => e.Category != null).ToList();
            listElements = listElements.Distinct(new EqualityComparerCategory()).ToList();
            AllSourceParameter = new List<string>();
            AllTargetParameter = new List<string>();
            foreach (var element in listElements)
            {
                // Source names come from GetAllParameters with its flag set to true, and target
                // names only from the editable parameters.
                AllSourceParameter.AddRange(ParameterUtils.GetAllParameters(element, true));
                AllTargetParameter.AddRange(ParameterUtils.GetAllParametersEditable(element));
            }
            // Duplicates and empty names are dropped and both lists are sorted. The first entry
            // becomes the default selection, or null when a list is empty.
            AllSourceParameter = AllSourceParameter.Distinct().ToList();
            AllSourceParameter.RemoveAll(string.IsNullOrEmpty);
            AllSourceParameter.Sort();
            AllTargetParameter = AllTargetParameter.Distinct().ToList();
            AllTargetParameter.RemoveAll(string.IsNullOrEmpty);
            AllTargetParameter.Sort();
            SelectedSourceParameter = AllSourceParameter.FirstOrDefault();
            SelectedTargetParameter = AllTargetParameter.FirstOrDefault();
        }

        public List<string> AllSourceParameter { get; set; }

        public string SelectedSourceParameter { get; set; }
        
        public string RvtVersion { get; set; }

        public List<string> AllTargetParameter { get; set; }

        public string SelectedTargetParameter { get; set; }

        public bool IsEntireProject { get; set; }

        public bool IsCurrentView { get; set; }

        public bool IsCurrentSelection { get; set; }

        public void TransferParameter()
        {
            try
            {
                List<Element> listElements;
                // Scope precedence is IsEntireProject, then IsCurrentView, and otherwise the
                // current selection. Each scope is limited to non-type elements that have a
                // category.
                if (IsEntireProject)
                {
                    listElements = new FilteredElementCollector(Doc).WhereElementIsNotElementType().Where(e => e.Category != null).ToList();
                }
                else
                {
                    if (IsCurrentView)
                    {
                        listElements = new FilteredElementCollector(Doc, Doc.ActiveView.Id).WhereElementIsNotElementType().Where(e => e.Category != null).ToList();
                    }
                    else
                    {
                        listElements = new FilteredElementCollector(Doc, UiDoc.Selection.GetElementIds()).WhereElementIsNotElementType().Where(e => e.Category != null).ToList();
                    }
                }

                // All writes share one transaction. An element is skipped when it lacks either
                // parameter or when reading or writing throws, and the remaining writes are still
                // committed.
                using (var transaction = new Transaction(Doc))
                {
                    transaction.Start("Transfer Parameter");
                    foreach (var element in listElements)
                    {
                        try
                        {
                            var parameterSource = element.LookupParameter(SelectedSourceParameter);
                            if (parameterSource == null) continue;
                            var parameterTarget = element.LookupParameter(SelectedTargetParameter);
                            if (parameterTarget == null) continue;
                            // The flag passed to GetValue is whether the target's storage type is
                            // String.
                            var valueSource = ParameterUtils.GetValue(parameterSource, parameterTarget.StorageType == StorageType.String);
                            // For the source named by this literal, a shared target receives the
                            // source's raw double and any other target receives the GetValue
                            // result.
                            if(SelectedSourceParameter == "TransferParameter.NameLevelIdName")
                            {
                                if (parameterTarget.IsShared)
                                {
                                    var levelSource = parameterSource.AsDouble();
                                    ParameterUtils.SetValue(parameterTarget, levelSource);
                                }
                                else
                                {
                                    ParameterUtils.SetValue(parameterTarget, valueSource);
                                }
                            }
                            else
                            {
                                // For every other source, an empty GetValue result falls back to
                                // the source's AsString value.
                                if (string.IsNullOrEmpty(valueSource))
                                {
                                    ParameterUtils.SetValue(parameterTarget, parameterSource.AsString());
                                }
                                else
                                {
                                    ParameterUtils.SetValue(parameterTarget, valueSource);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //ignore
                        }
                    }

                    transaction.Commit();
                }
                // The message appears only after Commit. An exception outside the per-element
                // catch, such as from collecting elements or starting the transaction, is
                // swallowed by the outer catch, and then no message is shown.
                System.Windows.Forms.MessageBox.Show("TransferParameter.MessSuccess",
                    AToolLanguage.GetString("ATool.Title"), System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }
            catch
            {
                //ignore
            }
        }
    }
}
