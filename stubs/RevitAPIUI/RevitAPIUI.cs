// Stand-in for Revit's RevitAPIUI.dll: Revit is the host program and supplies the real assembly.
// Only the members the add-in calls, so the add-in builds and its example can run without Revit.
using System;
using System.Windows;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded = 0
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; set; }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        public UIApplication Application { get; internal set; }
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application, UIDocument activeUIDocument)
        {
            Application = application;
            ActiveUIDocument = activeUIDocument;
            activeUIDocument.Application = this;
        }

        public ApplicationServices.Application Application { get; }

        public UIDocument ActiveUIDocument { get; }

        // There is no Revit main window here, so windows owned by it have no owner.
        public IntPtr MainWindowHandle => IntPtr.Zero;
    }

    public enum TaskDialogCommandLinkId
    {
        CommandLink1 = 1001
    }

    public enum TaskDialogResult
    {
        Cancel = 2,
        CommandLink1 = 1001
    }

    // Asks in a WPF message box: the content and the command link's text, accepted with OK.
    public class TaskDialog
    {
        private readonly string _title;
        private string _commandLink;

        public TaskDialog(string title)
        {
            _title = title;
        }

        public bool AllowCancellation { get; set; }

        public string MainContent { get; set; }

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainInstruction)
        {
            _commandLink = mainInstruction;
        }

        public TaskDialogResult Show()
        {
            var answer = MessageBox.Show(MainContent + "\n" + _commandLink + "?", _title, MessageBoxButton.OKCancel);
            return answer == MessageBoxResult.OK ? TaskDialogResult.CommandLink1 : TaskDialogResult.Cancel;
        }
    }
}
