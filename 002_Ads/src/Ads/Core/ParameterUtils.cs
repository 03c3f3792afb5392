using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
            element.Parameters.Cast<Parameter>().Where(p => includeReadOnly || !p.IsReadOnly).Select(p => p.Definition.Name);

        public static IEnumerable<string> GetAllParametersEditable(Element element) => GetAllParameters(element, false);

        public static IEnumerable<Parameter> GetElementParameters(this Element element) => element.Parameters.Cast<Parameter>();

        /// <summary>The element's parameters, with its type's when withType.</summary>
        public static List<Parameter> GetElementParameters(Element element, bool withType)
        {
            var parameters = element.Parameters.Cast<Parameter>().ToList();
            if (withType && element.Document?.GetElement(element.GetTypeId()) is Element type) parameters.AddRange(type.Parameters.Cast<Parameter>());
            return parameters;
        }

        /// <summary>The project parameters of the document (its parameter bindings).</summary>
        public static List<ProjectParameterData> GetProjectParameterData(Document doc)
        {
            var parameters = new List<ProjectParameterData>();
            var iterator = doc.ParameterBindings.ForwardIterator();
            while (iterator.MoveNext()) parameters.Add(new ProjectParameterData { Name = iterator.Key.Name });
            return parameters;
        }

        /// <summary>Takes the parameter from the shared parameter file (made, with its group and definition, where missing)
        /// and binds it to the categories, per instance or per type, as a project parameter in the parameter group.</summary>
        public static void CreateSharedParamater(Document doc, Autodesk.Revit.ApplicationServices.Application app, string sharedFilePath,
            string name, string groupName, ForgeTypeId specType, ForgeTypeId groupType, string tooltip, List<Category> categories,
            bool isInstance, bool visible, bool userModifiable)
        {
            if (!System.IO.File.Exists(sharedFilePath)) System.IO.File.WriteAllText(sharedFilePath, "");
            app.SharedParametersFilename = sharedFilePath;
            var group = app.OpenSharedParameterFile().Groups;
            var definitions = (group.get_Item(groupName) ?? group.Create(groupName)).Definitions;
            var definition = definitions.get_Item(name) ?? definitions.Create(new ExternalDefinitionCreationOptions(name, specType)
                { Description = tooltip, Visible = visible, UserModifiable = userModifiable });
            var categorySet = app.Create.NewCategorySet();
            foreach (var category in categories) categorySet.Insert(category);
            Binding binding = isInstance ? app.Create.NewInstanceBinding(categorySet) : app.Create.NewTypeBinding(categorySet);
            doc.ParameterBindings.Insert(definition, binding, groupType);
        }
    }

    /// <summary>A project parameter of a document.</summary>
    public class ProjectParameterData
    {
        public string Name { get; set; }
    }
}
