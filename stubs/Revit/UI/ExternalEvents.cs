// Revit stand-in (not Revit): external events. Revit runs a raised event's handler when it is idle; here the
// host or a test runs it with Run(UIApplication).
namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }

    public partial class ExternalEvent
    {
        private ExternalEvent(IExternalEventHandler handler) => Handler = handler;
        public IExternalEventHandler Handler { get; }
        public bool IsPending { get; private set; }
        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        public ExternalEventRequest Raise()
        {
            if (IsPending) return ExternalEventRequest.Pending;
            IsPending = true;
            return ExternalEventRequest.Accepted;
        }

        /// <summary>Stand-in: what Revit does when it is idle: runs the raised handler.</summary>
        public void Run(UIApplication app)
        {
            if (!IsPending) return;
            IsPending = false;
            Handler.Execute(app);
        }
    }
}
