// Stand-in for Revit's RevitAPI.dll: Revit is the host program and supplies the real assembly.
// Only the members the add-in calls, so the add-in builds and its example can run without Revit.
using System;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Application(string username, string loginUserId)
        {
            Username = username;
            LoginUserId = loginUserId;
        }

        public string Username { get; }

        public string LoginUserId { get; }
    }

    public class ControlledApplication
    {
    }
}

namespace Autodesk.Revit.DB
{
    public class Document
    {
        public Document(ApplicationServices.Application application)
        {
            Application = application;
        }

        public ApplicationServices.Application Application { get; }
    }

    public class ElementSet
    {
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual = 1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}
