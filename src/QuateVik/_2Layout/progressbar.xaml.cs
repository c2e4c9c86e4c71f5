/*
 * Code-behind for a MahApps Metro progress window that widens itself to the primary screen and
 * starts a waiting animation when it is built. The sheet name sits in a static field, so all
 * windows of this type share one value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using QuateVik.Lib;
using Autodesk.Revit.DB;
using System.Windows.Media.Animation;

namespace QuateVik._2Layout
{
    /// <summary>
    /// Interaction logic for ProgressBarWPF.xaml
    /// </summary>
    public partial class ProgressBarWd : MetroWindow
    {
        private static string _getSheetName;

        public ProgressBarWd()
        {
            InitializeComponent();

            //free resolution
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            // PrimaryScreenWidth is in device-independent units, the same units as Width.
            ProgressWindow.Width = screenWidth;
            // Starts the waiting dots defined beside them in the window's XAML.
            ((Storyboard) Dot1.FindResource("waitingAnimation")).Begin(this);
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Setting this on one window changes what every other instance reads.
        /// </summary>
        public string GetSheetName { get => _getSheetName; set => _getSheetName = value; }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
        }
    }
}
