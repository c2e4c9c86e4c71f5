/*
 * Takes the name a donation was paid under, appends a row for it to the DonatedList sheet through
 * GetNewLicense.AddRow, and only after that append succeeds writes donateQuatevik.json with Status
 * true into the app's folder, thanks the user and closes. The constructor keeps the user name,
 * user id and app id that each row carries. A blank name or a failed append returns early with the
 * window still open, so the user can try again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using AboutMe.Lib;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using QuateVik;
using WinForms = System.Windows.Forms;

namespace AboutMe
{
    /// <summary>
    /// Records a donation: a DonatedList row for the author to deal with, and donateQuatevik.json,
    /// which shows the Donate settings button from the next start on.
    /// </summary>
    public partial class DonateKeyWd : MetroWindow
    {
        private static readonly MNConstraint mlaConstraint = new MNConstraint(null);
        private readonly string _userName;
        private readonly string _userId;
        private readonly string _appId;

        public DonateKeyWd(string userName, string userId, string appId)
        {
            InitializeComponent();
            MaterialDesignThemes.Wpf.ShadowAssist.SetShadowDepth(this, MaterialDesignThemes.Wpf.ShadowDepth.Depth0);
            Icon = mlaConstraint.IconWindow;
            _userName = userName;
            _userId = userId;
            _appId = appId;
            ThankText.Text = "Thank you for your support, " + userName + " ♥";
        }

        private void Submit_Btn(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only names are refused before anything is sent.
            if (string.IsNullOrWhiteSpace(DonorName.Text))
            {
                WinForms.MessageBox.Show("Please enter the name or e-mail your donation was paid under.", string.Empty,
                    WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Exclamation);
                return;
            }

            // The columns are date, user name, user id, trimmed donor name and app id. The date
            // uses the invariant culture, so 1 May 2027 is written as 05/01/2027 whatever the
            // Windows locale.
            var oblist = new List<object>
            {
                DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), _userName, _userId, DonorName.Text.Trim(), _appId
            };
            // When the append fails, nothing is written locally, so no JSON file records a
            // donation the sheet lacks.
            if (!GetNewLicense.AddRow(oblist, "DonatedList"))
            {
                WinForms.MessageBox.Show("Unable to connect to license server!", string.Empty,
                    WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Exclamation);
                return;
            }

            var content = JsonConvert.SerializeObject(new AboutWPFWindow.DonateClass {Status = true}, Formatting.Indented);
            // WriteAllText replaces any earlier donateQuatevik.json in the same app folder.
            File.WriteAllText(Path.Combine(LicenseFolders.AppIdFolder(_appId).FullName, "donateQuatevik.json"), content);
            WinForms.MessageBox.Show("Thank you! Your donation will be checked soon.", string.Empty,
                WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Asterisk);
            Close();
        }
    }
}
