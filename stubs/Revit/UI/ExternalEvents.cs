// Revit stand-in (not Revit): the handler of an external event, the way a modeless window asks Revit to run code.
namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }
}
