using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>Reads and writes parameter values whatever their storage type.</summary>
    public static class ParameterUtils
    {
        /// <summary>The element's parameters, with its type's when withType.</summary>
        public static List<Parameter> GetElementParameters(Element element, bool withType)
        {
            var parameters = element.Parameters.ToList();
            if (withType && element.Document?.GetElement(element.GetTypeId()) is Element type) parameters.AddRange(type.Parameters);
            return parameters;
        }

        public static object GetValue(Parameter parameter, bool asString)
        {
            if (asString) return parameter.AsValueString();
            switch (parameter.StorageType)
            {
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.Integer: return parameter.AsInteger();
                case StorageType.ElementId: return parameter.AsElementId();
                default: return parameter.AsString();
            }
        }

        public static void SetValue(Parameter parameter, ElementId value)
        {
            parameter?.Set(value);
        }

        public static void SetValue(Parameter parameter, object value)
        {
            switch (value)
            {
                case double d: parameter.Set(d); break;
                case int i: parameter.Set(i); break;
                case ElementId id: parameter.Set(id); break;
                default: parameter.Set(value?.ToString()); break;
            }
        }
    }
}
