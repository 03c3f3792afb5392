// Revit stand-in (not Revit): material colour, class and appearance asset, and face references, for the paint tool's
// material rows. Plain data.
using System.Collections.Generic;
using System.Linq;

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
        public bool IsValid => true;
    }

    public partial class Material
    {
        public string MaterialClass { get; set; } = "";
        public Color Color { get; set; } = new Color(127, 127, 127);
        public int Transparency { get; set; }
        public ElementId AppearanceAssetId { get; set; } = ElementId.InvalidElementId;
    }

    public partial class AppearanceAssetElement : Element
    {
        public Visual.Asset RenderingAsset { get; set; }
        public Visual.Asset GetRenderingAsset() => RenderingAsset;
    }

    public enum ElementReferenceType { REFERENCE_TYPE_NONE, REFERENCE_TYPE_LINEAR, REFERENCE_TYPE_SURFACE, REFERENCE_TYPE_FOREIGN, REFERENCE_TYPE_INSTANCE, REFERENCE_TYPE_CUT_EDGE, REFERENCE_TYPE_MESH, REFERENCE_TYPE_SUBELEMENT }

    public partial class Reference
    {
        public ElementReferenceType ElementReferenceType { get; set; }
    }
}

namespace Autodesk.Revit.DB.Visual
{
    public partial class AssetProperty
    {
        public string Name { get; set; }
    }

    public partial class AssetPropertyString : AssetProperty
    {
        public string Value { get; set; }
    }

    public partial class Asset
    {
        public List<AssetProperty> Properties { get; } = new List<AssetProperty>();
        public AssetProperty FindByName(string name) => Properties.FirstOrDefault(p => p.Name == name);
    }
}
