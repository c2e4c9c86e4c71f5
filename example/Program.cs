using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik;

namespace QuateVikExample
{
    /// <summary>
    /// Does what Revit does when the Support Box command is clicked, with the stand-in Revit objects:
    /// the Windows user's name and no signed-in Autodesk user.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application(Environment.UserName, string.Empty);
            var uidoc = new UIDocument(new Document(app));
            var commandData = new ExternalCommandData(new UIApplication(app, uidoc));
            var message = string.Empty;
            new QuateVikInfoCmd().Execute(commandData, ref message, new ElementSet());
        }
    }
}
