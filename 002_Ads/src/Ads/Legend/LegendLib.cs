using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>
    /// Fills one legend view (a copy of the template's): its legend components show the door/window type, the header
    /// (upper frame) and footer (lower frame) tags and the parameter tag show its values, its detail line and dimensions
    /// take the type's width and the chosen dimension type.
    /// </summary>
    public static class LegendLib
    {
        /// <summary>The legend components of the template are told apart by their comments.</summary>
        public const string Semi = "Semi", Semir = "Semir", Semiop = "Semiop", Legend2D = "Legend2D";

        /// <summary>Revit's legend-component view directions.</summary>
        public const int FloorPlan = -7, ElevationFront = -8, ElevationBack = -9;

        /// <summary>The window's progress bar (held as object: nothing here reads it, and a WPF-typed field would keep this class from loading where WPF does not run).</summary>
        public static object ProgressBar { get; set; }

        /// <summary>The template's legend view (copied into the project by TplFamilyUtils.ftc) that each legend duplicates.</summary>
        public static View CreateLegendView(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .First(v => v.ViewType == ViewType.Legend && v.Name == DraftingViewName.DoorLegend);

        /// <summary>A copy of the legend view with its components, tags and dimensions, named after the door/window type.</summary>
        public static View DuplicateLegend(Document doc, DoorWinLegendExtension legendExtension, View legendView)
        {
            var view = (View)doc.GetElement(legendView.Duplicate(ViewDuplicateOption.WithDetailing));
            view.Name = legendExtension.TypeMark + " " + legendExtension.Name;
            return view;
        }

        private static IEnumerable<Element> InView(Document doc, View view, BuiltInCategory category) =>
            new FilteredElementCollector(doc, view.Id).OfCategory(category).Where(e => e.OwnerViewId == view.Id);

        private static FamilyInstance GetTag(Document doc, View view, string familyName) =>
            InView(doc, view, BuiltInCategory.OST_GenericAnnotation).OfType<FamilyInstance>()
                .FirstOrDefault(t => t.Symbol?.FamilyName == familyName);

        private static Element GetComponent(Document doc, View view, string mark) =>
            InView(doc, view, BuiltInCategory.OST_LegendComponents)
                .FirstOrDefault(c => c.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS)?.AsString() == mark);

        public static FamilyInstance GetGenericTag(Document doc, View view) => GetTag(doc, view, AllDoorTypeMarkName.UpperFrame);
        public static FamilyInstance GetParaTag(Document doc, View view) => GetTag(doc, view, AllDoorTypeMarkName.Parameters);
        public static FamilyInstance GetDimDoor(Document doc, View view) => GetTag(doc, view, AllDoorTypeMarkName.LowerFrame);
        public static Element GetSemiComponent(Document doc, View view) => GetComponent(doc, view, Semi);
        public static Element GetSemirComponent(Document doc, View view) => GetComponent(doc, view, Semir);
        public static Element GetSemiopComponent(Document doc, View view) => GetComponent(doc, view, Semiop);
        public static Element GetLegend2DComponent(Document doc, View view) => GetComponent(doc, view, Legend2D);

        public static DetailCurve GetDetailLine(Document doc, View view) =>
            InView(doc, view, BuiltInCategory.OST_Lines).OfType<DetailCurve>().FirstOrDefault();

        public static List<Dimension> GetDimensions(Document doc, bool isDim, View view) =>
            InView(doc, view, BuiltInCategory.OST_Dimensions).OfType<Dimension>().ToList();

        private static void Show(Element component, DoorWinLegendExtension legendExtension, int viewDirection)
        {
            component.get_Parameter(BuiltInParameter.LEGEND_COMPONENT).Set(legendExtension.Type.Id);
            component.get_Parameter(BuiltInParameter.LEGEND_COMPONENT_VIEW).Set(viewDirection);
        }

        /// <summary>The elevation of the type, seen from the front or the back; the other component from the other side.</summary>
        public static void SetSemiComponent(Document doc, Element semiComponent, DoorWinLegendExtension legendExtension, bool isFront, Element semirComponent)
        {
            Show(semiComponent, legendExtension, isFront ? ElevationFront : ElevationBack);
            if (semirComponent != null) Show(semirComponent, legendExtension, isFront ? ElevationBack : ElevationFront);
        }

        /// <summary>The plan of the type; the floor under the opening only when the floor is shown; the texts go under the plan.</summary>
        public static void SetLegend2DComponent(Document doc, Element legend2DComponent, DoorWinLegendExtension legendExtension, bool isDim,
            Element semiopComponent, List<Dimension> dimensions, View view, ref XYZ textPosition, bool isFloor)
        {
            Show(legend2DComponent, legendExtension, FloorPlan);
            if (semiopComponent != null)
            {
                if (isFloor) Show(semiopComponent, legendExtension, FloorPlan);
                else doc.Delete(semiopComponent.Id);
            }

            var box = legend2DComponent.get_BoundingBox(view);
            if (box != null) textPosition = new XYZ(box.Min.X, box.Min.Y, 0);
        }

        public static void SetDimensionType(Document doc, DimensionType dimensionType, List<Dimension> dimensions, DoorWinLegendExtension legendExtension)
        {
            if (dimensionType == null) return;
            dimensions.ForEach(d => d.DimensionType = dimensionType);
        }

        /// <summary>The line under the opening takes the type's width from its start point.</summary>
        public static void SetDetailLine(Document doc, DetailCurve detailLine, DoorWinLegendExtension legendExtension)
        {
            var start = detailLine.GeometryCurve.GetEndPoint(0);
            var width = (legendExtension.Type.get_Parameter(BuiltInParameter.DOOR_WIDTH)
                         ?? legendExtension.Type.get_Parameter(BuiltInParameter.WINDOW_WIDTH))?.AsDouble() ?? 0;
            if (width > 0) detailLine.GeometryCurve = Line.CreateBound(start, start + XYZ.BasisX * width);
        }

        /// <summary>The header: the chosen upper frame type, showing parameters 1-3 with their prefixes.</summary>
        public static void SetGenericTag(Document doc, FamilyInstance genericTag, DoorWinLegendExtension legendExtension, SettingDeploymentViewModel setting)
        {
            if (setting.SelectedUpper?.Element != null) genericTag.ChangeTypeId(setting.SelectedUpper.Element.Id);
            SetText(genericTag, "P1", setting.Parameter1, setting.Prefix1, legendExtension);
            SetText(genericTag, "P2", setting.Parameter2, setting.Prefix2, legendExtension);
            SetText(genericTag, "P3", setting.Parameter3, setting.Prefix3, legendExtension);
        }

        private static void SetText(Element tag, string name, DoorWinParaExtension parameter, string prefix, DoorWinLegendExtension legendExtension)
        {
            if (parameter != null) tag.LookupParameter(name)?.Set(prefix + legendExtension.GetParameterValue(parameter.Name));
        }

        /// <summary>The parameter tag lists each chosen parameter (up to 15) with its value, under the plan.</summary>
        public static void SetParaTag(Document doc, FamilyInstance paraTag, DoorWinLegendExtension legendExtension, SettingDeploymentViewModel setting,
            SelectedParaViewModel selectedParaViewModel, XYZ textPosition)
        {
            var parameters = selectedParaViewModel.AllParameterToAdd.ToList();
            for (var i = 0; i < parameters.Count; i++)
            {
                paraTag.LookupParameter("Name " + (i + 1))?.Set(parameters[i].VnName);
                paraTag.LookupParameter("Value " + (i + 1))?.Set(legendExtension.GetParameterValue(parameters[i].Name));
            }

            var box = paraTag.get_BoundingBox(null);
            if (box != null) ElementTransformUtils.MoveElement(doc, paraTag.Id, textPosition - new XYZ(box.Min.X, box.Max.Y, 0));
        }

        /// <summary>The footer: the chosen lower frame type, showing the width and height of the type.</summary>
        public static void SetDimDoor(Document doc, FamilyInstance dimDoor, DoorWinLegendExtension legendExtension, SettingDeploymentViewModel setting,
            SelectedParaViewModel selectedParaViewModel)
        {
            if (setting.SelectedLower?.Element != null) dimDoor.ChangeTypeId(setting.SelectedLower.Element.Id);
            dimDoor.LookupParameter("Width")?.Set((legendExtension.Type.get_Parameter(BuiltInParameter.DOOR_WIDTH)
                ?? legendExtension.Type.get_Parameter(BuiltInParameter.WINDOW_WIDTH))?.AsDouble() ?? 0);
            dimDoor.LookupParameter("Height")?.Set((legendExtension.Type.get_Parameter(BuiltInParameter.DOOR_HEIGHT)
                ?? legendExtension.Type.get_Parameter(BuiltInParameter.WINDOW_HEIGHT))?.AsDouble() ?? 0);
        }
    }
}
