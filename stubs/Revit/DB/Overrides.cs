// Revit stand-in (not Revit): per-view graphic overrides of elements and rooms, kept as plain data.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    public partial class OverrideGraphicSettings
    {
        public bool Halftone { get; private set; }
        public Color ProjectionLineColor { get; private set; }
        public Color CutLineColor { get; private set; }

        public OverrideGraphicSettings SetHalftone(bool halftone)
        {
            Halftone = halftone;
            return this;
        }

        public OverrideGraphicSettings SetProjectionLineColor(Color color)
        {
            ProjectionLineColor = color;
            return this;
        }

        public OverrideGraphicSettings SetCutLineColor(Color color)
        {
            CutLineColor = color;
            return this;
        }
    }

    public partial class View
    {
        private readonly Dictionary<ElementId, OverrideGraphicSettings> _overrides = new Dictionary<ElementId, OverrideGraphicSettings>();

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            Document.EnsureModifiable();
            _overrides[elementId] = overrideGraphicSettings;
        }

        public OverrideGraphicSettings GetElementOverrides(ElementId elementId) =>
            _overrides.TryGetValue(elementId, out var settings) ? settings : new OverrideGraphicSettings();
    }

    public partial class SpatialElement : Element
    {
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Room : SpatialElement
    {
        public Room() => Category = Category.GetCategory(null, BuiltInCategory.OST_Rooms);
    }
}
