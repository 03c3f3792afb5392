using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace ATool.Tests
{
    public class AdsCalloutTests
    {
        private readonly RevitDocument _revit = new RevitDocument();
        private Document Doc => _revit.Document;
        private readonly ViewPlan _callout;
        private readonly Element _calloutMark;

        /// <summary>Levels at 0 and 3000 mm, a callout "Kitchen" on level L1 with a 10 x 8 ft crop box.</summary>
        public AdsCalloutTests()
        {
            Doc.AddElement(new Level { Name = "L1", Elevation = 0 });
            Doc.AddElement(new Level { Name = "L2", Elevation = AUnitUtils.MmToFeet(3000) });
            var planType = Doc.AddElement(new ViewFamilyType { Name = "Callout", ViewFamily = ViewFamily.FloorPlan });
            Doc.AddElement(new ViewFamilyType { Name = "Interior Elevation", ViewFamily = ViewFamily.Elevation });
            Doc.AddElement(new ViewFamilyType { Name = "3D View", ViewFamily = ViewFamily.ThreeDimensional });
            _callout = Doc.AddElement(new ViewPlan { Name = "Kitchen", CropBox = new BoundingBoxXYZ(XYZ.Zero, new XYZ(10, 8, 0)) });
            _callout.AddParameter("Associated Level", StorageType.String, "L1", BuiltInParameter.PLAN_VIEW_LEVEL);
            _callout.AddParameter("View Template", StorageType.ElementId, ElementId.InvalidElementId, BuiltInParameter.VIEW_TEMPLATE);
            _calloutMark = Doc.AddElement(new Element
                { Name = "Kitchen", TypeId = planType.Id, Category = Category.GetCategory(Doc, BuiltInCategory.OST_Viewers) });
        }

        private ViewCalloutViewModel PickCallout(params Element[] picks)
        {
            var viewModel = new ViewCalloutViewModel(_revit.CommandData.Application);
            foreach (var pick in picks) _revit.UiDoc.Selection.Picks.Enqueue(pick);
            viewModel.SelectObject();
            return viewModel;
        }

        /// <summary>The nine view names as typed in the settings window.</summary>
        private static void TypeViewNames(ViewCalloutViewModel viewModel)
        {
            viewModel.Name3dPlan = "Kitchen 3D";
            (viewModel.NameLeftView, viewModel.NameTopView, viewModel.NameRightView, viewModel.NameBottomView) = ("Kitchen W", "Kitchen N", "Kitchen E", "Kitchen S");
            (viewModel.Name3DLeftView, viewModel.Name3DTopView, viewModel.Name3DRightView, viewModel.Name3DBottomView) = ("Kitchen W 3D", "Kitchen N 3D", "Kitchen E 3D", "Kitchen S 3D");
        }

        [Fact]
        public void CalloutGetsFourCroppedElevationsTheir3DViewsA3DPlanAndItsSheet()
        {
            var planTemplate = Doc.AddElement(new View { Name = "Plan", ViewType = ViewType.FloorPlan, IsTemplate = true });
            var template = Doc.AddElement(new View { Name = "Elev", ViewType = ViewType.Elevation, IsTemplate = true });
            var pattern = Doc.AddElement(new LinePatternElement { LinePattern = new LinePattern("Aligning Line") });
            var sheet = Doc.AddElement(new ViewSheet { Name = "Details", SheetNumber = "A101" });
            var viewModel = PickCallout(_calloutMark);
            var callout = viewModel.AllViewCalloutExtensions.Single();
            callout.ViewTemplate = "Plan";
            // what PickPoint gives, then what the settings window holds when OK is pressed
            callout.CheckElevationPoint = true;
            callout.PointElevation = new XYZ(4, 3, 0);
            viewModel.Create3dPlan = viewModel.BoolLeftView = viewModel.BoolLeft3DView = viewModel.BoolTopView = viewModel.BoolRightView = viewModel.BoolBottomView = true;
            viewModel.BoolTop3DView = viewModel.BoolRight3DView = viewModel.BoolBottom3DView = false;
            TypeViewNames(viewModel);
            (viewModel.BaseOffset3dPlan, viewModel.TopOffset3dPlan, viewModel.ViewTemplate3dPlan, viewModel.ViewTemplate3DLeftView) = ("-300", "2500", "", "");
            viewModel.TopAndBaseOffsetLeft = viewModel.TopAndBaseOffsetTop = viewModel.TopAndBaseOffsetRight = viewModel.TopAndBaseOffsetBottom = "500:0";
            viewModel.ViewTemplateLeftView = "Elev";
            viewModel.ViewTemplateTopView = viewModel.ViewTemplateRightView = viewModel.ViewTemplateBottomView = "";
            viewModel.ViewSheetLeftView = viewModel.AllSheets[1];
            viewModel.ViewCalloutSelectionChanged();
            var added = new ViewToAddExtension();

            using (var t = new Transaction(Doc, "callout"))
            {
                t.Start();
                _revit.UiDoc.ActiveView = callout.ViewCallout;
                viewModel.StartRenameAndViewTemplate(callout, added);
                viewModel.PlaceViewOnSheet(added.ViewLeft, callout.ViewSheetLeftView);
                added.ViewLeft.AddParameter("Detail Number", StorageType.String, "7", BuiltInParameter.VIEWPORT_DETAIL_NUMBER);
                viewModel.SetView(added.ViewLeft, "1", callout.ViewSheetLeftView);
                viewModel.UpdateLineCut(added.ViewLeft);
                t.Commit();
            }

            Assert.Equal(planTemplate.Id, _callout.get_Parameter(BuiltInParameter.VIEW_TEMPLATE).AsElementId());
            Assert.Equal(new[] { "Kitchen W", "Kitchen N", "Kitchen E", "Kitchen S" }, new[] { added.ViewLeft, added.ViewTop, added.ViewRight, added.ViewBottom }.Select(v => v.Name));
            Assert.Equal(template.Id, added.ViewLeft.ViewTemplateId);
            var top = AUnitUtils.MmToFeet(3500);
            var leftCrop = added.ViewLeft.GetCropRegionShapeManager().GetCropShape().Single().Select(c => c.GetEndPoint(0)).ToList();
            Assert.All(leftCrop, p => Assert.Equal(4, p.X));
            Assert.Equal(new[] { 0.0, 8 }, leftCrop.Select(p => p.Y).Distinct().OrderBy(y => y));
            Assert.Equal(top, leftCrop.Max(p => p.Z), 9);
            Assert.Equal("Kitchen W 3D", added.View3dLeft.Name);
            Assert.Equal(new XYZ(4, 8, top).ToString(), ((View3D)added.View3dLeft).GetSectionBox().Max.ToString());
            Assert.Null(added.View3dTop);
            Assert.Equal("Kitchen 3D", added.View3dPlan.Name);
            var planBox = ((View3D)added.View3dPlan).GetSectionBox();
            Assert.Equal(new XYZ(0, 0, AUnitUtils.MmToFeet(-300)).ToString(), planBox.Min.ToString());
            Assert.Equal(new XYZ(10, 8, AUnitUtils.MmToFeet(2500)).ToString(), planBox.Max.ToString());
            Assert.Equal(new[] { added.ViewLeft.Id }, sheet.GetAllPlacedViews());
            Assert.Equal("1", added.ViewLeft.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString());
            var lines = added.ViewLeft.GetElementOverrides(ViewUtils.GetCropBox(added.ViewLeft));
            Assert.Equal((5, pattern.Id), (lines.ProjectionLineWeight, lines.ProjectionLinePatternId));
        }

        [Fact]
        public void CommandStopsAtTheLicenceCheckBeforeThePick()
        {
            _revit.UiDoc.Selection.Picks.Enqueue(_calloutMark);
            var message = "";
            Assert.Equal(Result.Cancelled, new ViewCalloutCmd().Execute(_revit.CommandData, ref message, new ElementSet()));
            Assert.Single(_revit.UiDoc.Selection.Picks);
        }

        [Fact]
        public void OnlyViewersArePickedAndClashingNamesAreFound()
        {
            var wall = Doc.AddElement(new Wall());
            Assert.Null(PickCallout(wall).AllViewCalloutExtensions);

            var viewModel = PickCallout(_calloutMark);
            TypeViewNames(viewModel);
            Assert.True(viewModel.CheckNameView());
            Assert.True(viewModel.CheckNameViewSameProject());
            viewModel.NameTopView = "Kitchen W";
            Assert.False(viewModel.CheckNameView());
            viewModel.NameTopView = "Kitchen";
            Assert.False(viewModel.CheckNameView()); // the callout's own name
            TypeViewNames(viewModel);
            Doc.AddElement(new ViewPlan { Name = "Kitchen E" });
            Assert.False(viewModel.CheckNameViewSameProject());
        }

        [Fact]
        public void EscAtThePickReportsNoCalloutSoTheCommandCancelsBeforeTheWindow()
        {
            var viewModel = new ViewCalloutViewModel(_revit.CommandData.Application);
            Assert.False(viewModel.SelectObject()); // nothing picked: Esc
            _revit.UiDoc.Selection.Picks.Enqueue(_calloutMark);
            Assert.True(viewModel.SelectObject());
        }

        [Theory]
        [InlineData("L1", 3000 + 500)]
        [InlineData("L2", 3000 + 3600 + 500)]
        public void ElevationTopIsTheNextLevelOrTheTopLevelPlus3600(string level, double topMm)
        {
            var viewModel = PickCallout(_calloutMark);
            var callout = viewModel.AllViewCalloutExtensions.Single();
            callout.CheckElevationPoint = callout.BoolLeftView = true;
            callout.Create3dPlanView = false;
            callout.PointElevation = new XYZ(4, 3, 0);
            (callout.NameLeftView, callout.TopAndBaseOffsetLeft) = ("Kitchen W", "500:0");
            var added = new ViewToAddExtension();

            using (var t = new Transaction(Doc, "callout"))
            {
                t.Start();
                _callout.get_Parameter(BuiltInParameter.PLAN_VIEW_LEVEL).Set(level);
                _revit.UiDoc.ActiveView = callout.ViewCallout;
                viewModel.StartRenameAndViewTemplate(callout, added);
                t.Commit();
            }

            var crop = added.ViewLeft.GetCropRegionShapeManager().GetCropShape().Single().Select(c => c.GetEndPoint(0)).ToList();
            Assert.Equal(AUnitUtils.MmToFeet(topMm), crop.Max(p => p.Z), 9);
        }
    }
}
