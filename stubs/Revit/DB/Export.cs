// Revit stand-in (not Revit): sheet sets, the project browser's sheet folders, DWG settings, and export/import.
// Export writes a text file that records what was exported (the CAD writer is Revit's); import adds an ImportInstance.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ViewSet : IEnumerable<View>
    {
        private readonly List<View> _views = new List<View>();
        public void Insert(View view) => _views.Add(view);
        public IEnumerator<View> GetEnumerator() => _views.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class ViewSheetSet : Element
    {
        public ViewSet Views { get; set; } = new ViewSet();
    }
}
