/*
 * Pairs a ceiling with the curves for an opening, which the progress window cuts after
 * regenerating the document.
 */
using Autodesk.Revit.DB;

namespace Ads;

public class CeilingToCreateOpeningExtention : ViewModelBase
{
    public Ceiling Ceiling { get; set; }
    public CurveArray CrvOpeningArray { get; set; }

    public CeilingToCreateOpeningExtention(Ceiling ceiling, CurveArray crvOpeningArray)
    {
        Ceiling = ceiling;
        CrvOpeningArray = crvOpeningArray;
    }
}
