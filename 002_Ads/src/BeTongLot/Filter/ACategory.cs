namespace Ads
{
    /// <summary>Display names of the Revit categories the selection filters compare with.</summary>
    public static class ACategory
    {
        public const string StructuralFoundation = "Structural Foundations";
        public const string Floor = "Floors";
        public const string Wall = "Walls";
        public const string Component = "Generic Models";
    }
}
