/*
 * Helpers for lintel beams. They check that a structural framing type exists, choose a beam type
 * whose named parameter equals a wall's structural thickness in whole millimetres, place beam
 * instances in the host or from linked-model coordinates, and build stable references to wall
 * faces. The placement methods call NewFamilyInstance and set parameters, so they need an open
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace Ads
{
	public static class LintelLib
	{
		/// <summary>
		/// True when the document holds at least one element type in Structural Framing; the
		/// command uses this to decide whether to open its window.
		/// </summary>
		public static bool CheckAnyBeamType(Document doc)
		{
			return new FilteredElementCollector(doc)
				.WhereElementIsElementType()
				.OfCategory(BuiltInCategory.OST_StructuralFraming)
				.Cast<FamilySymbol>().Any();
		}

		/// <summary>
		/// Sums the widths of Structure-function layers in feet, converts the sum to mm, rounds it,
		/// and compares it as text with each symbol's parameter, also rounded in mm. Example:
		/// layers of 0.328 ft and 0.164 ft sum to 0.492 ft, about 149.96 mm, which gives "150"; a
		/// symbol whose parameter reads 150 mm matches.
		/// </summary>
		public static FamilySymbol GetFamilySymbol(Wall w, List<FamilySymbol> allFamilySymbols)
		{
			FamilySymbol result = null;
			double num = 0.0;
			IList<CompoundStructureLayer> layers = w.WallType.GetCompoundStructure().GetLayers();
			foreach (CompoundStructureLayer item in layers)
			{
				if (item.Function == MaterialFunctionAssignment.Structure)
				{
					num += item.Width;
				}
			}
			string b = Math.Round(AUnitUtils.FeetToMm(num)).ToString();
			// The first matching symbol wins. If a lookup throws, the loop stops and the method
			// falls back.
			foreach (FamilySymbol allFamilySymbol in allFamilySymbols)
			{
				try
				{
					if (Math.Round(AUnitUtils.FeetToMm(allFamilySymbol.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String("Yg=="))).AsDouble())).ToString().Equals(b))
					{
						result = allFamilySymbol;
						break;
					}
				}
				catch
				{
					break;
				}
			}
			// Without a match it returns the first symbol, so the list must be non-empty or First
			// throws.
			return result ?? allFamilySymbols.First();
		}

		/// <summary>
		/// Uses the same structural-layer sum as GetFamilySymbol, but returns it in feet without
		/// rounding.
		/// </summary>
		public static double GetFamilySymbolCoreWidth(this Wall w)
		{
			double num = 0.0;
			IList<CompoundStructureLayer> layers = w.WallType.GetCompoundStructure().GetLayers();
			foreach (CompoundStructureLayer item in layers)
			{
				if (item.Function == MaterialFunctionAssignment.Structure)
				{
					num += item.Width;
				}
			}
			return num;
		}

		/// <summary>
		/// Places a beam along the curve at the level and sets its Z offset. Both end elevations
		/// are zeroed, so the offset alone sets the height, and the justification parameters get
		/// fixed values. Finally it joins the beam's geometry with wallJoin.
		/// </summary>
		public static FamilyInstance CreateLintelBeam(Document Doc, Curve curve, FamilySymbol symbol, Level level, double zOffset, Wall wallJoin, bool isDoorWin = false)
		{
			FamilyInstance familyInstance = Doc.Create.NewFamilyInstance(curve, symbol, level, StructuralType.Beam);
			familyInstance.get_Parameter(BuiltInParameter.Z_OFFSET_VALUE).Set(zOffset);
			familyInstance.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION).Set(0);
			familyInstance.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION).Set(0);
			familyInstance.get_Parameter(BuiltInParameter.Z_JUSTIFICATION).Set(3);
			familyInstance.get_Parameter(BuiltInParameter.Y_JUSTIFICATION).Set(1);
			if (isDoorWin)
			{
				// The level-id Set runs only when no parameter with the decoded name exists on the
				// instance.
				if (!familyInstance.GetOrderedParameters().ToList().Exists((Parameter p) => p.Definition.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("V29yayBQbGFuZQ=="))))) 
				{
					familyInstance.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String(""))).Set(level.Id);
				}
				familyInstance.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String(""))).Set(0);
				familyInstance.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String(""))).Set(0);
			}
			JoinGeometryUtils.JoinGeometry(Doc, familyInstance, wallJoin);
			return familyInstance;
		}

		/// <summary>
		/// Link variant. The curve is rotated by the transform with its origin zeroed, origin Z is
		/// added to zOffset, and the horizontal part of the origin is applied afterward by
		/// MoveElement. Example: origin (10, 5, 3) gives offset zOffset + 3 and a move of (10, 5,
		/// 0). Unlike the host version, there is no geometry join.
		/// </summary>
		public static FamilyInstance CreateLintelBeamLink(Document Doc, Curve curve, FamilySymbol symbol, Level level, double zOffset, Wall wallJoin, bool isDoorWin, Transform transform)
		{
			XYZ xYZ = transform.Origin - new XYZ(0, 0, transform.Origin.Z);
			FamilyInstance familyInstance = Doc.Create.NewFamilyInstance(curve.CreateTransformed(new Transform(transform) { Origin = XYZ.Zero }), symbol, level, StructuralType.Beam);
			familyInstance.get_Parameter(BuiltInParameter.Z_OFFSET_VALUE).Set(zOffset + transform.Origin.Z);
			familyInstance.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION).Set(0);
			familyInstance.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION).Set(0);
			familyInstance.get_Parameter(BuiltInParameter.Z_JUSTIFICATION).Set(3);
			familyInstance.get_Parameter(BuiltInParameter.Y_JUSTIFICATION).Set(1);
			ElementTransformUtils.MoveElement(Doc, familyInstance.Id, xYZ);
			if (isDoorWin)
			{
				if (!familyInstance.GetOrderedParameters().ToList().Exists((Parameter p) => p.Definition.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("V29yayBQbGFuZQ=="))))) 
				{
					familyInstance.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String(""))).Set(level.Id);
				}
				familyInstance.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String(""))).Set(0);
				familyInstance.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String(""))).Set(0);
			}
			return familyInstance;
		}

		/// <summary>
		/// Builds each reference from the wall's UniqueId in the form "id:-9999:INSTANCE:n:LINEAR".
		/// Center uses n = 4, Core uses 2 and 3, and Finish uses 5 and 6. Any other type yields an
		/// empty list.
		/// </summary>
		public static List<Reference> GetWallReferences(this Wall wall, WallReferenceType type)
		{
			List<Reference> list = new List<Reference>();
			string uniqueId = wall.UniqueId;
			Document document = wall.Document;
			if (type == WallReferenceType.Center)
			{
				string stableRepresentation = string.Format("{0}:{1}:INSTANCE:{2}:LINEAR", uniqueId, -9999, 4);
				Reference item = Reference.ParseFromStableRepresentation(document, stableRepresentation);
				list.Add(item);
			}
			if (type == WallReferenceType.Core)
			{
				string stableRepresentation2 = string.Format("{0}:{1}:INSTANCE:{2}:LINEAR", uniqueId, -9999, 2);
				Reference item2 = Reference.ParseFromStableRepresentation(document, stableRepresentation2);
				list.Add(item2);
				string stableRepresentation3 = string.Format("{0}:{1}:INSTANCE:{2}:LINEAR", uniqueId, -9999, 3);
				Reference item3 = Reference.ParseFromStableRepresentation(document, stableRepresentation3);
				list.Add(item3);
			}
			if (type == WallReferenceType.Finish)
			{
				string stableRepresentation4 = string.Format("{0}:{1}:INSTANCE:{2}:LINEAR", uniqueId, -9999, 5);
				Reference item4 = Reference.ParseFromStableRepresentation(document, stableRepresentation4);
				list.Add(item4);
				string stableRepresentation5 = string.Format("{0}:{1}:INSTANCE:{2}:LINEAR", uniqueId, -9999, 6);
				Reference item5 = Reference.ParseFromStableRepresentation(document, stableRepresentation5);
				list.Add(item5);
			}
			return list;
		}
	}
}
