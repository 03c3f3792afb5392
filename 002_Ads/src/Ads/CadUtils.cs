using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>The geometry of a CAD import by layer (the layer is the category name of each object's graphics style).</summary>
    public static class CadUtils
    {
        private static IEnumerable<GeometryObject> Objects(ImportInstance cad)
        {
            foreach (var obj in cad.get_Geometry(new Options()))
                if (obj is GeometryInstance instance)
                    foreach (var inner in instance.GetInstanceGeometry()) yield return inner;
        }

        private static string Layer(ImportInstance cad, GeometryObject obj) =>
            (cad.Document.GetElement(obj.GraphicsStyleId) as GraphicsStyle)?.GraphicsStyleCategory?.Name;

        public static List<string> GetLayerNames(ImportInstance cad) =>
            Objects(cad).Select(o => Layer(cad, o)).Where(n => n != null).Distinct().ToList();

        public static List<PlanarFace> GetHatchHaveName(ImportInstance cad, string layer) =>
            Objects(cad).OfType<Solid>().Where(s => Layer(cad, s) == layer).SelectMany(s => s.Faces.OfType<PlanarFace>()).ToList();

        public static List<object> GetLineHaveName(ImportInstance cad, string layer) =>
            Objects(cad).OfType<Curve>().Where(c => Layer(cad, c) == layer).Cast<object>().ToList();
    }
}
