using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>Parameter helpers: write a value into a parameter that may be missing.</summary>
    public static class ParameterUtils
    {
        public static void SetValue(Parameter parameter, ElementId value)
        {
            parameter?.Set(value);
        }
    }
}
