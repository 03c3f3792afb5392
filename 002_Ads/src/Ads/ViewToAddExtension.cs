/*
 * Groups the views created for one callout: a plan plus left, right, top and bottom views, each
 * paired with a 3D view. All are plain settable properties.
 */
using Autodesk.Revit.DB;

namespace Ads
{
    public class ViewToAddExtension
    {
        public View ViewPlan { get; set; }
        public View View3dPlan { get; set; }

        public View ViewLeft { get; set; }
        public View View3dLeft { get; set; }

        public View ViewRight { get; set; }
        public View View3dRight { get; set; }

        public View ViewTop { get; set; }
        public View View3dTop { get; set; }

        public View ViewBottom { get; set; }
        public View View3dBottom { get; set; }
    }
}
