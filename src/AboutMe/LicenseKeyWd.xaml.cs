using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using AboutMe.Lib;
using Autodesk.Revit.UI;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using QuateVik;
using WinForms = System.Windows.Forms;

namespace AboutMe
{
    /// <summary>
    /// Activates a license key for the picked app and this user: the user's own row in the app's sheet,
    /// or a KeyList key for the app with activations left, which then gets a row in the app's sheet.
    /// On success VNkey.json holds the key and its expiration for the license check.
    /// </summary>
    public partial class LicenseKeyWd : MetroWindow
    {
        private static readonly MNConstraint mlaConstraint = new MNConstraint(null);
        private readonly AboutVm _vm;
        private readonly string _userName;

        public LicenseKeyWd(UIApplication uiApp, AboutVm vm)
        {
            InitializeComponent();
            DataContext = vm;
            MaterialDesignThemes.Wpf.ShadowAssist.SetShadowDepth(this, MaterialDesignThemes.Wpf.ShadowDepth.Depth0);
            Icon = mlaConstraint.IconWindow;
            _vm = vm;
            _userName = uiApp.Application.Username;
            // Starts on the app picked in the main window, which copies this index back on close.
            Loaded += (sender, e) => ActiveApps.SelectedIndex = ((AboutWPFWindow) Owner).ActiveApps.SelectedIndex;
        }

        private void Activate_Btn(object sender, RoutedEventArgs e)
        {
            if (ActiveApps.SelectedIndex == 0)
            {
                _vm.LicenseStt = "Select an app to check the license";
                return;
            }

            if (string.IsNullOrWhiteSpace(_vm.ActiveKey))
            {
                _vm.LicenseStt = "Please enter your license key!";
                return;
            }

            var appId = _vm.FullDict.FirstOrDefault(x => (object) x.Value == ActiveApps.SelectedItem).Key;
            try
            {
                _vm.LicenseStt = Activate(appId, _vm.ActiveKey.Trim(), AboutWPFWindow.GetUserId());
            }
            catch (Exception ex)
            {
                WinForms.MessageBox.Show("Unable to connect to license server! " + ex.Message, string.Empty,
                    WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Exclamation);
            }
        }

        private string Activate(string appId, string key, string userId)
        {
            var appRows = AboutWPFWindow.GetRows(appId) ?? new List<IList<object>>();
            DateTime expiration;
            var userRow = appRows.FirstOrDefault(row => Cell(row, 1) == key && Cell(row, 5) == userId);
            if (userRow != null)
            {
                if (Cell(userRow, 4) == "0" || Cell(userRow, 4) == "2") return "License Status: Expired!";
                expiration = ReadDate(Cell(userRow, 3));
            }
            else
            {
                var keyRow = AboutWPFWindow.GetRows("KeyList")?
                    .FirstOrDefault(row => Cell(row, 0) == key && Cell(row, 2).Contains(appId));
                if (keyRow == null) return "Invalid license key!";
                if (appRows.Count(row => Cell(row, 1) == key) >= int.Parse(Cell(keyRow, 1)))
                    return "This license key has no activations left!";

                expiration = ReadDate(Cell(keyRow, 4)).AddDays(int.Parse(Cell(keyRow, 3)));
                var oblist = new List<object>
                {
                    DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), key, _userName,
                    expiration.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), "1", userId, "ONL"
                };
                if (!GetNewLicense.AddRow(oblist, appId)) throw new IOException("The activation could not be saved.");
            }

            var licenseFile = LicenseFolders.AppLicenseFile(appId);
            var licenseClass = new AboutWPFWindow.LicenseClass {AppId = appId, ActiveKey = key, Expiration = expiration};
            File.WriteAllText(licenseFile, JsonConvert.SerializeObject(licenseClass, Formatting.Indented));
            AboutWPFWindow.ReadJson(licenseFile);
            return AboutWPFWindow.LicensedText();
        }

        // The sheet leaves trailing empty cells out of a row.
        private static string Cell(IList<object> row, int index)
        {
            return index < row.Count ? row[index].ToString() : string.Empty;
        }

        // The sheet may show 1/5/2027 as well as 01/05/2027.
        private static DateTime ReadDate(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
