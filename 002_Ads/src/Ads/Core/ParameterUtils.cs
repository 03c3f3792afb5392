using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class ParameterUtils
    {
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
    }
}
