using System.Collections.Generic;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    /// <summary>Door/window legend on a stand-in document holding the template's legend view.</summary>
    public class AdsDoorWinLegendTests
    {
        private static double Ft(double mm) => mm / 304.8;

        private readonly RevitDocument _revit = new RevitDocument();
        private Document Doc => _revit.Document;
        private readonly View _template;

        public AdsDoorWinLegendTests()
        {
            AddFrameType(AllDoorTypeMarkName.UpperFrame, "SingleStraight1");
            AddFrameType(AllDoorTypeMarkName.LowerFrame, "SingleVWall");
            _template = Doc.AddElement(new View { Name = DraftingViewName.DoorLegend, ViewType = ViewType.Legend });
            foreach (var mark in new[] { LegendLib.Semi, LegendLib.Legend2D })
            {
                var component = Doc.AddElement(new Element { OwnerViewId = _template.Id, Category = Category.GetCategory(Doc, BuiltInCategory.OST_LegendComponents) });
                component.AddParameter("Comments", StorageType.String, mark, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
                component.AddParameter("Component", StorageType.ElementId, ElementId.InvalidElementId, BuiltInParameter.LEGEND_COMPONENT);
                component.AddParameter("View", StorageType.Integer, 0, BuiltInParameter.LEGEND_COMPONENT_VIEW);
            }
            var tagType = AddFrameType(AllDoorTypeMarkName.Parameters, "Parameters");
            var tag = Doc.AddElement(new FamilyInstance { TypeId = tagType.Id, OwnerViewId = _template.Id, Category = tagType.Category });
            for (var i = 1; i <= 15; i++)
            {
                tag.AddParameter("Name " + i, StorageType.String, "");
                tag.AddParameter("Value " + i, StorageType.String, "");
            }
        }

        private FamilySymbol AddFrameType(string family, string name)
        {
            var type = Doc.AddElement(new FamilySymbol { Name = name, FamilyName = family, Category = Category.GetCategory(Doc, BuiltInCategory.OST_GenericAnnotation) });
            type.AddParameter("ID", StorageType.String, AllDoorTypeMarkName.Legend);
            return type;
        }

        private FamilyInstance AddDoor(string typeName, string typeMark, WallKind wallKind = WallKind.Basic, string room = "101", bool window = false)
        {
            var family = Doc.AddElement(new Family { Name = "Door" });
            var symbol = Doc.AddElement(new FamilySymbol { Name = typeName, FamilyName = "Door", Family = family, Category = Category.GetCategory(Doc, window ? BuiltInCategory.OST_Windows : BuiltInCategory.OST_Doors) });
            symbol.AddParameter("Type Mark", StorageType.String, typeMark);
            symbol.AddParameter(HiddenParameterNames.ItemIdParameterName, StorageType.String, typeMark);
            symbol.AddParameter("Code", StorageType.String, "C-" + typeName);
            symbol.AddParameter("Width", StorageType.Double, Ft(900), window ? BuiltInParameter.WINDOW_WIDTH : BuiltInParameter.DOOR_WIDTH);
            symbol.AddParameter("Height", StorageType.Double, Ft(2100), window ? BuiltInParameter.WINDOW_HEIGHT : BuiltInParameter.DOOR_HEIGHT);
            var wallType = Doc.AddElement(new WallType { Kind = wallKind });
            var wall = Doc.AddElement(new Wall { TypeId = wallType.Id });
            var fromRoom = new Autodesk.Revit.DB.Architecture.Room();
            fromRoom.AddParameter("Number", StorageType.String, room, BuiltInParameter.ROOM_NUMBER);
            var door = Doc.AddElement(new FamilyInstance { TypeId = symbol.Id, Host = wall, Category = symbol.Category, FromRoom = fromRoom });
            door.AddParameter("Sill Height", StorageType.Double, 0.0, BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
            return door;
        }

        [Fact]
        public void EachChosenDoorTypeGetsALegendViewShowingItsParameters()
        {
            AddDoor("D900", "D1");
            AddDoor("D1200", "D2");
            var doors = new SelectedElmViewModel(_revit.UiDoc);
            var parameters = new SelectedParaViewModel(_revit.UiDoc);
            parameters.SelectedParameter.Add(parameters.AllParameter.First(p => p.Name == "Code"));
            parameters.AddToAddBar();

            var legendView = LegendLib.CreateLegendView(Doc);
            using (var transaction = new Transaction(Doc, "Legend"))
            {
                transaction.Start();
                foreach (var legend in doors.AllDoorWinLegend)
                {
                    var view = LegendLib.DuplicateLegend(Doc, legend, legendView);
                    var position = XYZ.Zero;
                    LegendLib.SetSemiComponent(Doc, LegendLib.GetSemiComponent(Doc, view), legend, true, null);
                    LegendLib.SetLegend2DComponent(Doc, LegendLib.GetLegend2DComponent(Doc, view), legend, true, null,
                        LegendLib.GetDimensions(Doc, true, view), view, ref position, true);
                    LegendLib.SetParaTag(Doc, LegendLib.GetParaTag(Doc, view), legend, null, parameters, position);
                }
                transaction.Commit();
            }

            var legends = new FilteredElementCollector(Doc).OfType<View>().Where(v => v.ViewType == ViewType.Legend && v.Id != legendView.Id).ToList();
            Assert.Equal(new[] { "D1 D900", "D2 D1200" }, legends.Select(v => v.Name).OrderBy(n => n));
            foreach (var view in legends)
            {
                var type = (FamilySymbol)Doc.GetElement(LegendLib.GetSemiComponent(Doc, view).get_Parameter(BuiltInParameter.LEGEND_COMPONENT).AsElementId());
                Assert.Equal(view.Name, type.LookupParameter("Type Mark").AsString() + " " + type.Name);
                var tag = LegendLib.GetParaTag(Doc, view);
                Assert.Equal("Code", tag.LookupParameter("Name 1").AsString());
                Assert.Equal("C-" + type.Name, tag.LookupParameter("Value 1").AsString());
            }
        }

        [Fact]
        public void AWindowsLineTakesItsWidth()
        {
            AddDoor("W900", "W1", window: true);
            var line = Doc.AddElement(new DetailCurve { GeometryCurve = Line.CreateBound(XYZ.Zero, XYZ.BasisX) });

            using (var transaction = new Transaction(Doc, "Legend"))
            {
                transaction.Start();
                LegendLib.SetDetailLine(Doc, line, new SelectedElmViewModel(_revit.UiDoc).AllDoorWinLegend.Single());
                transaction.Commit();
            }

            Assert.Equal(Ft(900), line.GeometryCurve.Length, 9);
        }

        [Fact]
        public void DoorsInCurtainWallsAreSkipped()
        {
            AddDoor("D900", "D1");
            AddDoor("Curtain door", "CW1", WallKind.Curtain);
            Assert.Equal(new[] { "D1" }, new SelectedElmViewModel(_revit.UiDoc).AllDoorWinLegend.Select(d => d.TypeMark));
        }

        [Fact]
        public void DoorsOfOneTypeMarkAreOneScheduleRowWithTheirCountAndRooms()
        {
            var doors = new List<Element> { AddDoor("D900", "D1", room: "101"), AddDoor("D900 bis", "D1", room: "102"), AddDoor("D1200", "D2") };
            var rows = TplFamilyUtils.ftd(doors);
            Assert.Equal(new[] { ("D1", 2, "101, 102"), ("D2", 1, "101") }, rows.Select(r => (r.TypeMark, r.Count, r.Location)));
        }

        [Fact]
        public void NoMoreThanFifteenParametersAreShown()
        {
            AddDoor("D900", "D1");
            var vm = new SelectedParaViewModel(_revit.UiDoc);
            foreach (var name in Enumerable.Range(1, 20).Select(i => "P" + i)) vm.SelectedParameter.Add(new DoorWinParaExtension(name));
            vm.AddToAddBar();
            Assert.Equal(15, vm.AllParameterToAdd.Count);
        }
    }
}
