/*
 * Shows a progress window on its own STA background thread so that it keeps responding while
 * Revit's thread is busy, and closes it on request. RunProgress stores the document and text in
 * static fields, then starts the thread. StopProgress shuts down that thread's dispatcher, which
 * ends the window's message loop. Because the state is static, only the most recently started
 * thread is tracked.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Autodesk.Revit.UI;

namespace AboutMe.Lib
{
    public class UtilitiesPaidApp
    {
        private static string _stt = "App Running";
        private static UIDocument UiDoc;
        private static Thread thread;
        public static void StopProgress(UIDocument uidoc)
        {
            Dispatcher dp;
            // The progress thread may not have created its dispatcher yet; wait while it runs.
            while ((dp = Dispatcher.FromThread(thread)) == null && thread != null && thread.IsAlive)
            {
                Thread.Sleep(10);
            }
            dp?.InvokeShutdown();
        }
        public static void RunProgress(UIDocument uidoc, string stt = "App Running")
        {
            UiDoc = uidoc;
            _stt = stt;
            RunProgressThread();
        }
        private static void ShowProgressBarForm()
        {
            var wd = new QuateVik._2Layout.ProgressBarWd()
            {
                TextRunning = { Text = _stt }
            };

            // Making Revit's main window the owner keeps the progress window in front of Revit.
            WindowInteropHelper helper = new WindowInteropHelper(wd)
            {
                Owner = UiDoc.Application.MainWindowHandle
            };
            wd.Show();
            // Runs the message loop until StopProgress calls InvokeShutdown on this thread's
            // dispatcher.
            Dispatcher.Run();
        }
        private static void RunProgressThread()
        {
            thread = new Thread(ShowProgressBarForm);
            // WPF windows need an STA thread, and a background thread does not keep the process
            // alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
