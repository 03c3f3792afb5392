using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Runs the door-sill creation in Revit's context when the window raises its event.</summary>
    public class TaoLenCuaHandler : IExternalEventHandler
    {
        public TaoLenCuaViewModel ViewModel;

        public void Execute(UIApplication app) => ViewModel.RunCommand();

        public string GetName() => nameof(TaoLenCuaHandler);
    }
}
