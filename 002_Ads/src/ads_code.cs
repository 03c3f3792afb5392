/*
 * Copies door legend content from a template Revit file into the current model and summarizes door
 * instances for such a legend. TplFamilyUtils.ftc links the template file, uses LegendUtils to
 * find the linked document, copies generic annotation types and legend views that the host lacks
 * by name, and then deletes the link. LegendUtils compares the two documents by element name, so
 * anything already present under the same name is never copied. ftd groups door instances by a
 * hidden type parameter and records counts, room numbers and sizes.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ads
{
  public static class LegendUtils
  {
    public static List <Autodesk.Revit.DB.Element> ListUpper { get; set; }
    public static List <Autodesk.Revit.DB.Element> ListLower { get; set; }

    /// <summary>
    /// Reads the external file reference of every RevitLinkType in the document. Elements that
    /// throw when their reference is read are skipped, so the result may be shorter than the number
    /// of link types.
    /// </summary>
    private static IEnumerable <ExternalFileReference> GetLinkedFileReferences(Document doc)
    {
      FilteredElementCollector collector = new FilteredElementCollector(doc);
      collector.OfClass(typeof (RevitLinkType)).ToList<Autodesk.Revit.DB.Element>();
      List <ExternalFileReference> fileReferenceList = new List <ExternalFileReference>();
      foreach (Autodesk.Revit.DB.Element element in collector)
      {
        try
        {
          fileReferenceList.Add(element.GetExternalFileReference());
        }
        catch (Exception )
        {
        }
      }
      return (IEnumerable <ExternalFileReference>) fileReferenceList;
    }

    /// <summary>
    /// Converts each link's absolute path to a user-visible string. It returns the documents open
    /// in the application whose PathName equals one of those strings exactly, so a link that is not
    /// loaded yields nothing.
    /// </summary>
    public static IEnumerable <Document> ObtenerLinkedDocuments(Document document)
    {
      IEnumerable <ExternalFileReference> refs = GetLinkedFileReferences(document);
      List <string> linkedFileNames = refs.Select(x => ModelPathUtils.ConvertModelPathToUserVisiblePath(x.GetAbsolutePath())).ToList <string>();
      return document.Application.Documents.Cast <Document>().Where <Document>(doc => linkedFileNames.Any(fileName => doc.PathName.Equals(fileName)));
    }

    /// <summary>
    /// Returns generic annotation element types (not placed instances) whose named parameter holds
    /// exactly valor. Types lacking the parameter are dropped by the first Where before AsString is
    /// called on it.
    /// </summary>
    public static List <Autodesk.Revit.DB.Element> ObtenerEtiquetas(Document doc, string parametro, string valor)
    {
      FilteredElementCollector collector = new FilteredElementCollector(doc);
      ElementCategoryFilter filter = new ElementCategoryFilter(BuiltInCategory.OST_GenericAnnotation);
      return ((IEnumerable <Autodesk.Revit.DB.Element>) collector.WherePasses((ElementFilter) filter).WhereElementIsElementType().ToElements()).Where <Autodesk.Revit.DB.Element>(etiqueta => etiqueta.LookupParameter(parametro) != null).Where <Autodesk.Revit.DB.Element>(etiqueta => etiqueta.LookupParameter(parametro).AsString() == valor).ToList <Autodesk.Revit.DB.Element>();
    }

    /// <summary>
    /// Returns the ids, valid in docLink, of matching annotation types whose Name has no match
    /// among the host's matching types. For example, if the link holds A and B and the host holds
    /// B, only A's id comes back. The ids are suited for copying from docLink into doc.
    /// </summary>
    public static List <ElementId> ObtenerEtiquetasId(
      Document doc,
      Document docLink,
      string parametro,
      string valor)
    {
      List <Autodesk.Revit.DB.Element> elementList1 = LegendUtils.ObtenerEtiquetas(docLink, parametro, valor);
      List <Autodesk.Revit.DB.Element> elementList2 = LegendUtils.ObtenerEtiquetas(doc, parametro, valor);
      List <ElementId> elementIdList = new List <ElementId>();
      foreach (Autodesk.Revit.DB.Element element1 in elementList1)
      {
        bool flag = false;
        foreach (Autodesk.Revit.DB.Element element2 in elementList2)
        {
          if (element2.Name == element1.Name)
          {
            flag = true;
            break;
          }
        }
        if (!flag)
          elementIdList.Add(element1.Id);
      }
      return elementIdList;
    }

    /// <summary>
    /// An empty contiene means no name filter. Otherwise View.Name must contain it as a
    /// case-sensitive ordinal substring.
    /// </summary>
    public static List <View> ObtenerVistas(Document doc, ViewType vistaTipo, string contiene = "")
    {
      FilteredElementCollector collector = new FilteredElementCollector(doc);
      collector.OfClass(typeof (View));
      List <View> viewList = new List <View>();
      if (contiene == "")
      {
        viewList.AddRange(collector.Cast<View>().Where <View>((Func <View, bool>) (vs => vs.ViewType == vistaTipo)));
      }
      else
      {
        viewList.AddRange(collector.Cast<View>().Where <View>((Func <View, bool>) (vs => vs.ViewType == vistaTipo)).Where <View>((Func <View, bool>) (vs => vs.Name.Contains(contiene))));
      }
      return viewList;
    }

    /// <summary>
    /// Works like ObtenerEtiquetasId but for views. It returns docLink view ids of the given type
    /// whose name is not already used by a matching host view.
    /// </summary>
    public static List <ElementId> ObtenerVistasId(
      Document doc,
      Document docLink,
      ViewType vistaTipo,
      string contiene)
    {
      List <View> viewList1 = LegendUtils.ObtenerVistas(docLink, vistaTipo, contiene);
      List <View> viewList2 = LegendUtils.ObtenerVistas(doc, vistaTipo, contiene);
      List <ElementId> elementIdList = new List <ElementId>();
      foreach (View view1 in viewList1)
      {
        bool flag = false;
        foreach (View view2 in viewList2)
        {
          if (view1.Name == view2.Name)
          {
            flag = true;
            break;
          }
        }
        if (!flag)
          elementIdList.Add(view1.Id);
      }
      return elementIdList;
    }
  }

  public static class TplFamilyUtils
  {
    /// <summary>
    /// Replaced on every ftc call. ftc reads its ResourcesFolder to find the legend template file.
    /// </summary>
    internal static AConstraint Constraint { get; set; }

    /// <summary>
    /// Returns false if the template file is missing or its linked document cannot be found after
    /// linking. Otherwise it returns true once copying and link removal are done. The same
    /// Transaction object is started and committed several times in sequence.
    /// </summary>
    internal static bool ftc(Document doc)
    {
      Constraint = new AConstraint(null);
      using (Transaction transaction = new Transaction(doc, "AlertaAndFilterAnotationSymbol"))
      {
        string str = Path.Combine(Constraint.ResourcesFolder, "Dynamo", "Important", AllFamilyName.DoorLegend);
        if (!File.Exists(str))
        {
          System.Windows.MessageBox.Show("ItemNameandTypeName", AToolLanguage.GetString("AToolMenu.FileLeggenda"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
          return false;
        }
        // The link is created inside a committed transaction so that the linked document is loaded
        // and can be found among the open documents before any copy reads from it.
        transaction.Start();
        ModelPath modelPath = ModelPathUtils.ConvertUserVisiblePathToModelPath(str);
        RevitLinkOptions revitLinkOptions1 = new RevitLinkOptions(false);
        RevitLinkOptions revitLinkOptions2 = revitLinkOptions1;
        LinkLoadResult linkLoadResult = RevitLinkType.Create(doc, modelPath, revitLinkOptions2);
        IEnumerable <Document> linkedDocuments = LegendUtils.ObtenerLinkedDocuments(doc);
        Document document = (Document) null;
        foreach (Document doc1 in linkedDocuments)
        {
          if (doc1.PathName == ModelPathUtils.ConvertModelPathToUserVisiblePath(modelPath))
            document = doc1;
        }
        // Rolling back undoes the link creation, so the model is left without the new link.
        if (document == null)
        {
          transaction.RollBack();
          return false;
        }
        transaction.Commit();
        // Annotation types are gathered for two ID values, and duplicates by name are excluded by
        // ObtenerEtiquetasId. They are copied in their own transaction before the views, which are
        // copied next.
        List <ElementId> elementIdList1 = LegendUtils.ObtenerEtiquetasId(doc, document, "ID", AllDoorTypeMarkName.Legend);
        elementIdList1.AddRange((IEnumerable <ElementId>) LegendUtils.ObtenerEtiquetasId(doc, document, "ID", "ItemIdTypeMarkDoorLegend"));
        if (elementIdList1.Count > 0)
        {
          transaction.Start();
          CopyPasteOptions options1 = new CopyPasteOptions();
          // Same-named types met during the copy go to HideAndAcceptDuplicateTypeNamesHandler
          // instead of prompting the user.
          options1.SetDuplicateTypeNamesHandler((IDuplicateTypeNamesHandler) new HideAndAcceptDuplicateTypeNamesHandler());
          CopyPasteOptions options2 = options1;
          ElementTransformUtils.CopyElements(document, (ICollection <ElementId>) elementIdList1, doc, Transform.Identity, options2);
          FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
          failureHandlingOptions.SetFailuresPreprocessor((IFailuresPreprocessor) new DeleteWarningSuperTB());
          transaction.Commit(failureHandlingOptions);
        }
        List <ElementId> elementIdList2 = LegendUtils.ObtenerVistasId(doc, document, ViewType.Legend, DraftingViewName.DoorLegend);
        if (elementIdList2.Count > 0)
        {
          transaction.Start();
          CopyPasteOptions options3 = new CopyPasteOptions();
          options3.SetDuplicateTypeNamesHandler((IDuplicateTypeNamesHandler) new HideAndAcceptDuplicateTypeNamesHandler());
          CopyPasteOptions options4 = options3;
          ElementTransformUtils.CopyElements(document, (ICollection <ElementId>) elementIdList2, doc, Transform.Identity, options4);
          FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
          failureHandlingOptions.SetFailuresPreprocessor((IFailuresPreprocessor) new DeleteWarningSuperTB());
          // Deletion comes after CopyElements because the copy reads from the linked document.
          // Both the copy and the deletion are committed together under the DeleteWarningSuperTB
          // failure preprocessor.
          doc.Delete(linkLoadResult.ElementId);
          transaction.Commit(failureHandlingOptions);
        }
        else
        {
          // When no views need copying, the link is still removed, in a separate plain
          // transaction.
          transaction.Start();
          doc.Delete(linkLoadResult.ElementId);
          transaction.Commit();
        }
        return true;
      }
    }

    /// <summary>
    /// Returns "-" when the instance has a demolished phase or no FromRoom. Otherwise it returns
    /// the room's number string.
    /// </summary>
    public static string DesdeHabitacion(FamilyInstance ventana)
    {
      string str = "-";
      if (!(ventana.Document.GetElement(ventana.DemolishedPhaseId) is Phase) && ventana.FromRoom != null)
        str = ventana.FromRoom.get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString();
      return str;
    }

    /// <summary>
    /// Aggregates door instances into at most five ElementExtension entries keyed by the type's
    /// hidden item-id parameter. Each instance is cast to FamilyInstance, and its type must carry
    /// that parameter.
    /// </summary>
    internal static List <ElementExtension> ftd(IList <Autodesk.Revit.DB.Element> ElementExtensions)
    {
      List <ElementExtension> elementExtensionList1 = new List <ElementExtension>();
      // Counts only entries actually added to the list, and it is the only thing that enforces the
      // cap of five.
      int num = 0;
      foreach (Autodesk.Revit.DB.Element elementExtension1 in (IEnumerable <Autodesk.Revit.DB.Element>) ElementExtensions)
      {
        bool flag = false;
        FamilyInstance familyInstance = elementExtension1 as FamilyInstance;
        FamilySymbol symbol = familyInstance.Symbol;
        string str = ((Autodesk.Revit.DB.Element) symbol).LookupParameter(HiddenParameterNames.ItemIdParameterName).AsString();
        if (elementExtensionList1.Count > 0)
        {
          using (List < ElementExtension>.Enumerator enumerator = elementExtensionList1.GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              ElementExtension elementExtension2 = enumerator.Current;
              // When an entry with this key exists, its Count is increased and the room is
              // appended. The Contains check is a substring test, so room "1" is not appended to a
              // Location of "10, 12".
              if (elementExtension2.TypeMark == str)
              {
                ++elementExtension2.Count;
                if (!elementExtension2.Location.Contains(DesdeHabitacion(familyInstance)))
                  elementExtension2.Location = elementExtension2.Location + ", " + DesdeHabitacion(familyInstance);
                flag = true;
                break;
              }
            }
          }
        }
        if (!flag)
        {
          // These metre values serve only to reject types with non-positive height or width. The
          // stored Height and Width keep the raw parameter values in feet.
          double num1 = AUnitUtils.FeetToMeter(((Autodesk.Revit.DB.Element) symbol).get_Parameter(BuiltInParameter.DOOR_HEIGHT).AsDouble());
          double num2 = AUnitUtils.FeetToMeter(((Autodesk.Revit.DB.Element) symbol).get_Parameter(BuiltInParameter.DOOR_WIDTH).AsDouble());
          ElementExtension elementExtension2 = new ElementExtension() { TypeMark = str, FamilyName = ((Autodesk.Revit.DB.Element) symbol.Family).Name, TypeName = ((Autodesk.Revit.DB.Element) symbol).Name, Count = 1, Location = DesdeHabitacion(familyInstance), SillHeight = ((Autodesk.Revit.DB.Element) familyInstance).get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).AsDouble(), Height = ((Autodesk.Revit.DB.Element) symbol).get_Parameter(BuiltInParameter.DOOR_HEIGHT).AsDouble(), Width = ((Autodesk.Revit.DB.Element) symbol).get_Parameter(BuiltInParameter.DOOR_WIDTH).AsDouble(), Type = symbol };
          if (num1 > 0.0 && num2 > 0.0)
          {
            ++num;
            // Reaching a sixth new qualifying key exits the whole loop, so later instances are not
            // counted, even those whose key already exists in the list.
            if (num > 5)
              break;
            elementExtensionList1.Add(elementExtension2);
          }
        }
      }
      return elementExtensionList1;
    }
  }
}
