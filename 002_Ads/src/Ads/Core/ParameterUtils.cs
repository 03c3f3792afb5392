using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class ParameterUtils
    {
        public static bool SetValue(Parameter parameter, ElementId value) => parameter?.Set(value) ?? false;

        /// <summary>Writes the value into the parameter in the parameter's own storage type; false when Revit refuses it.</summary>
        public static bool SetValue(Parameter parameter, object value)
        {
            switch (parameter.StorageType)
            {
                case StorageType.Integer: return parameter.Set(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                case StorageType.Double: return parameter.Set(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case StorageType.String: return parameter.Set(Convert.ToString(value, CultureInfo.InvariantCulture));
                case StorageType.ElementId: return parameter.Set((ElementId)value);
                default: return false;
            }
        }

        /// <summary>The value as text: a text parameter's text, else the shown value (asValueString) or the stored one.</summary>
        public static string GetValue(Parameter parameter, bool asValueString)
        {
            if (parameter.StorageType == StorageType.String) return parameter.AsString();
            if (asValueString) return parameter.AsValueString();
            switch (parameter.StorageType)
            {
                case StorageType.Integer: return parameter.AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.Double: return parameter.AsDouble().ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId: return parameter.AsElementId().ToString();
                default: return null;
            }
        }

        /// <summary>The names of the element's parameters, the read-only ones too when includeReadOnly.</summary>
        public static IEnumerable<string> GetAllParameters(Element element, bool includeReadOnly) =>
            element.Parameters.Where(p => includeReadOnly || !p.IsReadOnly).Select(p => p.Definition.Name);

        public static IEnumerable<string> GetAllParametersEditable(Element element) => GetAllParameters(element, false);

        public static IEnumerable<Parameter> GetElementParameters(this Element element) => element.Parameters;

        /// <summary>The element's parameters, with its type's when withType.</summary>
        public static List<Parameter> GetElementParameters(Element element, bool withType)
        {
            var parameters = element.Parameters.ToList();
            if (withType && element.Document?.GetElement(element.GetTypeId()) is Element type) parameters.AddRange(type.Parameters);
            return parameters;
        }
    }
}
