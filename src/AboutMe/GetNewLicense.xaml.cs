/*
 * Lets a Revit user get and renew a license key for a paid add-in by recording it in a Google
 * Sheets spreadsheet and caching it in a local JSON file. The constructor works out a user id,
 * then loads a cached key or looks up a derived one in the KeyList sheet, and shows either the key
 * panel or the purchase panel. Getting a key appends a row to KeyList, and renewing edits cells in
 * both the app-id sheet and KeyList. Every sheet call uses one shared static SheetsService that
 * Init rebuilds, so UpdateCell relies on an earlier Init. The price text follows the quantity box
 * and the plan radio buttons, with bulk discounts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using AboutMe.Lib;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Sheets.v4;
using Google.Apis.Sheets.v4.Data;
using MahApps.Metro.Controls;
using QuateVik;
using Newtonsoft.Json;
using WinForms = System.Windows.Forms;

namespace AboutMe
{
    public partial class GetNewLicense: MetroWindow
    {
        /// <summary>
        /// Supplies the window icon, the image folder and the contents folder that holds the
        /// credential file read by Init.
        /// </summary>
        private static readonly MNConstraint mlaConstraint = new MNConstraint(null);
        /// <summary>
        /// WriteJson and ReadJson both resolve this name under About/&lt;appId&gt;/.
        /// </summary>
        private readonly string jsonfile = "generateLic.json";
        /// <summary>
        /// Each entry is an app id followed by its one-month, one-year and lifetime unit prices,
        /// which GetPrice reads as indexes 1, 2 and 3.
        /// </summary>
        private readonly List<List<long>> _priceList = new List<List<long>>()
        {
            new List<long>() {849509114565997396, 2, 15, 69}
        };
        private static readonly Random random = new Random();
        /// <summary>
        /// Read-write scope, needed because rows are appended and cells are updated, not only read.
        /// </summary>
        private static readonly string[] Scopes = { SheetsService.Scope.Spreadsheets };
        private static readonly string ApplicationName = "Submit Comment";
        private static readonly string sheet = "KeyList";
        private static readonly string SpreadsheetId = "YOUR_SPREADSHEET_ID";
        /// <summary>
        /// Captured once when the type initializes, so every row and renewal written while the
        /// add-in stays loaded uses that day's UTC date in MM/dd/yyyy form.
        /// </summary>
        private static readonly string _dateNow = DateTime.UtcNow.ToString("MM/dd/yyyy");
        /// <summary>
        /// Shared by all instances; Init replaces it on each call, and UpdateCell uses whichever
        /// service the last Init created.
        /// </summary>
        private static SheetsService service;
        /// <summary>
        /// Static, like the user name and id below, so each new window overwrites the values that
        /// the static helpers and any older window see.
        /// </summary>
        private static string _appId;
        private readonly AboutVm _vm;
        private static string _userName;
        private static string _userId;
        /// <summary>
        /// Set by GetDiscount from the quantity box; it starts at 1 to match the box's initial
        /// text.
        /// </summary>
        private int _keyQuantity = 1;
        private int _discount = 0;

        /// <summary>
        /// Order matters: the user id and app id must be set before ReadJson and GenerateKey run,
        /// and the key must be filled before VisibilityCmd picks a panel.
        /// </summary>
        public GetNewLicense(Autodesk.Revit.ApplicationServices.Application app, AboutVm vm)
        {
            InitializeComponent();
            DataContext = this;
            MaterialDesignThemes.Wpf.ShadowAssist.SetShadowDepth(this, MaterialDesignThemes.Wpf.ShadowDepth.Depth0);
            Icon = mlaConstraint.IconWindow;
            _vm = vm;
            _appId = vm.AppId;
            _userId = app.LoginUserId;
            // Falls back when Revit reports no login id or one shorter than six characters: first
            // to the MAC address of the first interface that is up, then to eight random
            // characters.
            if (string.IsNullOrEmpty(_userId)|| _userId.Length<6)
            {
                _userId = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                    .Select(nic => nic.GetPhysicalAddress().ToString())
                    .FirstOrDefault();
                if (string.IsNullOrEmpty(_userId))
                {
                    _userId = RandomString(8);
                }
            }
            CopyIcon.Source = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "copy.png")));
            _userName = app.Username;
            PaymentIcon.Source = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "receive-cash.png")));
            // A cached key wins. Otherwise the key derived from this user and app is looked up in
            // KeyList and cached only if the sheet already has it, so an unpurchased key leaves
            // the text empty and the purchase panel showing.
            if (!ReadJson(vm.AppId))
            {
                var key = GenerateKey(_userId, vm.AppId);
                if (IsKeyActive(key))
                {
                    LicenseValue.Text = key;
                    WriteJson(vm.AppId, LicenseValue.Text);
                }
            }
            MainMrg.Text = "Using license key:\n" +
                "No need to log in to Revit\n" +
                "Get the license key and activate.\n" +
                "If activation is successful, Please complete payment via:";
            // Set before GetPrice, which returns early while the quantity box is empty.
            KeyQua.Text = 1.ToString();
            GetPrice();
            VisibilityCmd();
        }

        // Button Click
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Uses the static name and app id set by the constructor; afterwards the non-empty key
            // switches the window to the key panel.
            GetAndAddLicData(_userName, _appId);
            VisibilityCmd();
        }

        /// <summary>
        /// The key text is the only switch: a key shows the license panel and hides the get-key
        /// button and plan panel, and an empty key does the reverse.
        /// </summary>
        private void VisibilityCmd()
        {
            if (!string.IsNullOrEmpty(LicenseValue.Text))
            {
                LicClick.Visibility = Visibility.Hidden;
                LicPanel.Visibility = Visibility.Visible;
                GetPlanPanel.Visibility = Visibility.Hidden;
            }
            else
            {
                LicClick.Visibility = Visibility.Visible;
                LicPanel.Visibility = Visibility.Hidden;
                GetPlanPanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Opens the payment page in the default browser through the shell.
        /// </summary>
        private void PaypalBcm_Btn(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.paypal.com/paypalme/dalnotec");
        }

        private void Bcm_Btn(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.buymeacoffee.com/dalnotecX");
        }

        /// <summary>
        /// Copies the key, then shows a small "Copied!" window near the top of the screen for about
        /// one second before closing it.
        /// </summary>
        private async void CopyText_Btn(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(LicenseValue.Text);
            var guide = new GuideWD() { GuideText = { Text = "Copied!" } };
            guide.Show();
            guide.Top = 100;
            await Task.Delay(1000);
            guide.Close();
        }

        /// <summary>
        /// Draws each of the length characters independently from 36 uppercase letters and digits
        /// using the shared Random; a length of 8 gives a string like "K3Q9ZT0B".
        /// </summary>
        public static string RandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            return new string(Enumerable.Repeat(chars, length)
                .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// Loads a service-account credential from a JSON file in the contents folder, scopes it to
        /// Spreadsheets and replaces the shared service; a missing file makes FileStream throw
        /// FileNotFoundException.
        /// </summary>
        private static void Init()
        {
            GoogleCredential credential;
            using (var stream = new FileStream(Path.Combine(mlaConstraint.ContentsFolder, "submit-comment-d350b5aba8ef.json"), FileMode.Open, FileAccess.Read))
            {
                credential = GoogleCredential.FromStream(stream).CreateScoped(Scopes);
            }

            service = new SheetsService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName
            });
        }

        /// <summary>
        /// Shape of the cache file: a single LicenseValue string, serialized as {"LicenseValue":
        /// "..."}.
        /// </summary>
        public class LicenseValueClass
        {
            public string LicenseValue;
        }

        /// <summary>
        /// Builds the KeyList row for columns A to G: key, quantity, app id, days of validity, UTC
        /// date, user name and "ONL".
        /// </summary>
        public void GetAndAddLicData(string userName, string appID)
        {
            Init();
            LicenseValue.Text = GenerateKey(_userId, appID);
            // One year (366 days) is the default; the month and lifetime checks below replace the
            // row, and if both were checked, the lifetime check runs last and wins.
            var oblist = new List<object>()
                {
                    LicenseValue.Text, _keyQuantity, appID, 366, _dateNow, userName, "ONL"
                };
            if (OneMonth.IsChecked == true)
            {
                oblist = new List<object>()
                {
                    LicenseValue.Text, _keyQuantity, appID, 31, _dateNow, userName, "ONL"
                };
            }
            if (LifeTime.IsChecked == true)
            {
                oblist = new List<object>()
                {
                    LicenseValue.Text, _keyQuantity, appID, 36600, _dateNow, userName, "ONL"
                };
            }
            // The key is cached locally before the append, so it stays in the window and in the
            // file whatever AddRow returns.
            WriteJson(appID, LicenseValue.Text);
            var added = AddRow(oblist);
            // added is a bool, so the message reads TRUE or FALSE.
            if (added)
            {
                WinForms.MessageBox.Show($"GET KEY RESULT: {added.ToString().ToUpper()}\n" + $"Please complete the payment within 7 days.", string.Empty,
                    WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Asterisk);
            }
            else
            {
                WinForms.MessageBox.Show($"GET KEY RESULT: {added.ToString().ToUpper()}\n" + $"Please check again and email me if you cannot solve the problem."
                    , string.Empty, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Joins the user id to the second half of the app id, starting at index Length / 2: for
        /// "ABCDE" that half is "CDE", so user "U1" gets "U1CDE". The same user and app always give
        /// the same key.
        /// </summary>
        private string GenerateKey(string userId, string appId)
        {
            return userId + appId.Substring(appId.Length / 2);
        }

        // Appends a row to KeyList, or to the sheet named.
        internal static bool AddRow(List<object> oblist, string sheetName = null)
        {
            // Any failure, including a missing credential file or a rejected request, is swallowed
            // and reported as false.
            try
            {
                Init();
                // Columns A:G let Sheets find the table and append after its last row.
                string range = $"{sheetName ?? sheet}!A:G";
                var valueRange = new ValueRange
                {
                    Values = new List<IList<object>>() { oblist }
                };
                var append = service.Spreadsheets.Values.Append(valueRange, SpreadsheetId, range);
                // USER_ENTERED makes Sheets parse values as if typed, so the date string and
                // numbers can become date and number cells.
                append.ValueInputOption = SpreadsheetsResource.ValuesResource.AppendRequest.ValueInputOptionEnum.USERENTERED;
                append.Execute();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes the key into About/&lt;appId&gt;/generateLic.json, replacing any earlier
        /// content.
        /// </summary>
        public void WriteJson(string appId, string licValue)
        {
            var licenseValueClass = new LicenseValueClass()
            {
                LicenseValue = licValue
            };
            var content = JsonConvert.SerializeObject(licenseValueClass, Formatting.Indented);
            File.WriteAllText(Path.Combine(RootFolder.AboutDirectoryInfo.FullName, appId, jsonfile), content);
        }

        /// <summary>
        /// Reads every used row of columns A to Z of the named sheet; callers treat a null or empty
        /// result as no rows.
        /// </summary>
        private static IList<IList<object>> GetRows(string sheet)
        {
            Init();
            // The range starts at sheet row 1, so list index i is sheet row i + 1, which the
            // update methods rely on.
            string range = $"{sheet}!A:Z";
            var request = service.Spreadsheets.Values.Get(SpreadsheetId, range);
            var response = request.Execute();
            return response.Values;
        }

        /// <summary>
        /// A key counts as active when some KeyList row has it in column A and a column C
        /// containing the window's app id; the first match returns true.
        /// </summary>
        private bool IsKeyActive(string key)
        {
            var values = GetRows("KeyList");
            if (values != null && values.Count > 0)
            {
                foreach (var row in values)
                {
                    if (row[0].ToString() == key && row[2].ToString().Contains(_appId))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the cache file exists and deserializes, and then shows its key in
        /// the window. Any read or parse error is swallowed and gives false.
        /// </summary>
        public bool ReadJson(string appId)
        {
            try
            {
                var filePath = Path.Combine(RootFolder.AboutDirectoryInfo.FullName, appId, jsonfile);
                if (File.Exists(filePath))
                {
                    var content = File.ReadAllText(filePath);
                    var licenseValueClass = JsonConvert.DeserializeObject<LicenseValueClass>(content);

                    this.LicenseValue.Text = licenseValueClass.LicenseValue;
                    return true;
                }
            }
            catch (Exception e)
            {
            }

            return false;
        }

        private void PriceTime_btn(object sender, RoutedEventArgs e)
        {
            GetPrice();
        }

        /// <summary>
        /// Recomputes the price text from the quantity box, the checked plan and the app's entry in
        /// the price list. It does nothing if the quantity is empty or not an integer, or if no app
        /// id is set.
        /// </summary>
        private void GetPrice()
        {
            if (string.IsNullOrEmpty(KeyQua.Text))
            {
                return;
            }

            int keyQuantity;
            // This only validates; GetDiscount then parses the same text into _keyQuantity, which
            // it can do only because this check passed.
            if (!int.TryParse(KeyQua.Text, out keyQuantity))
            {
                return;
            }

            if (string.IsNullOrEmpty(_appId))
            {
                return;
            }

            GetDiscount();
            foreach (List<long> list in _priceList)
            {
                // The price is unit price times quantity minus the discount percentage, in integer
                // arithmetic: one year (15) for 10 keys at 10% gives 150 - 1500/100 = 135, shown
                // as "135$".
                if (list[0].Equals(long.Parse(_appId)))
                {
                    if (OneMonth.IsChecked == true)
                    {
                        PriceValue.Text = (list[1] * _keyQuantity - (list[1] * _keyQuantity * _discount / 100)).ToString() +
                                          "$";
                    }

                    if (OneYear.IsChecked == true)
                    {
                        PriceValue.Text = (list[2] * _keyQuantity - (list[2] * _keyQuantity * _discount / 100)).ToString() + "$";
                    }

                    if (LifeTime.IsChecked == true)
                    {
                        PriceValue.Text = (list[3] * _keyQuantity - (list[3] * _keyQuantity * _discount / 100)).ToString() + "$";
                    }
                }
            }
        }

        /// <summary>
        /// The app-id sheet is updated before KeyList; each method stops on its own checks, so one
        /// can return early while the other still updates.
        /// </summary>
        private void Renew_OnClick(object sender, RoutedEventArgs e)
        {
            UpdateAppIdSheet();
            UpdateKeyListSheet();
        }

        /// <summary>
        /// Finds KeyList rows whose column A equals the shown key, and a row already marked RENEWED
        /// in column G stops with a message. Otherwise it writes today's date to E, the plan's days
        /// to D and RENEWED to G, then deletes the local activation file so the add-in must be
        /// activated again.
        /// </summary>
        private void UpdateKeyListSheet()
        {
            var values = GetRows("KeyList");
            if (values != null && values.Count > 0)
            {
                foreach (var row in values)
                {
                    if (row[0].ToString() == LicenseValue.Text)
                    {
                        if (row[6].ToString() == "RENEWED")
                        {
                            WinForms.MessageBox.Show($"Your license was renewed!", string.Empty,
                                WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Error);
                            return;
                        }
                        // IndexOf + 1 turns the zero-based list position into the sheet row: the
                        // third row read (index 2) is row 3.
                        UpdateCell("KeyList", "E", (values.IndexOf(row) + 1).ToString(), _dateNow);
                        if (OneMonth.IsChecked == true)
                        {
                            UpdateCell("KeyList", "D", (values.IndexOf(row) + 1).ToString(), "31");
                        }

                        if (OneYear.IsChecked == true)
                        {
                            UpdateCell("KeyList", "D", (values.IndexOf(row) + 1).ToString(), "366");
                        }

                        if (LifeTime.IsChecked == true)
                        {
                            UpdateCell("KeyList", "D", (values.IndexOf(row) + 1).ToString(), "36600");
                        }
                        UpdateCell("KeyList", "G", (values.IndexOf(row) + 1).ToString(), "RENEWED");
                        // AppLicenseFile also creates the app's folder if it is missing.
                        if (File.Exists(LicenseFolders.AppLicenseFile(_vm.AppId)))
                        {
                            File.Delete(LicenseFolders.AppLicenseFile(_vm.AppId));
                        }
                        WinForms.MessageBox.Show($"The license is renewed, please activate it again."
                                               , string.Empty, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        /// <summary>
        /// Works on the sheet named after the app id and matches the key in column B. A row marked
        /// RENEWED in G, or holding "0" in E, ends with a message. Otherwise D gets the new expiry
        /// date (today plus 31, 366 or 36600 days), E is set to 1 and G to RENEWED.
        /// </summary>
        private void UpdateAppIdSheet()
        {
            var values = GetRows(_vm.AppId);

            if (values != null && values.Count > 0)
            {
                foreach (var row in values)
                {
                    if (row[1].ToString() == LicenseValue.Text)
                    {
                        if (row[6].ToString() == "RENEWED")
                        {
                            WinForms.MessageBox.Show($"Your license was renewed!", string.Empty,
                                WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Error);
                            return;
                        }
                        if (row[4].ToString() == "0")
                        {
                            WinForms.MessageBox.Show($"Your license was deactivated!", string.Empty,
                                WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Error);
                            return;
                        }
                        if (OneMonth.IsChecked == true)
                        {
                            UpdateCell(_vm.AppId, "D", (values.IndexOf(row) + 1).ToString(), DateTime.UtcNow.AddDays(31).ToString("MM/dd/yyyy"));
                        }

                        if (OneYear.IsChecked == true)
                        {
                            UpdateCell(_vm.AppId, "D", (values.IndexOf(row) + 1).ToString(), DateTime.UtcNow.AddDays(366).ToString("MM/dd/yyyy"));
                        }

                        if (LifeTime.IsChecked == true)
                        {
                            UpdateCell(_vm.AppId, "D", (values.IndexOf(row) + 1).ToString(), DateTime.UtcNow.AddDays(36600).ToString("MM/dd/yyyy"));
                        }
                        UpdateCell(_vm.AppId, "E", (values.IndexOf(row) + 1).ToString(), 1.ToString());
                        UpdateCell(_vm.AppId, "G", (values.IndexOf(row) + 1).ToString(), "RENEWED");
                    }
                }
            }
        }

        /// <summary>
        /// Writes one value to a single cell such as "KeyList!E3". It does not call Init, so it
        /// depends on an earlier GetRows call having set up the service.
        /// </summary>
        private static void UpdateCell(string sheetName, string col, string row, string replacedValue)
        {
            string range = $"{sheetName}!{col}{row}";

            ValueRange valueRange = new ValueRange();
            var oblist = new List<object>() { replacedValue };
            valueRange.Values = new List<IList<object>> { oblist };

            var update = service.Spreadsheets.Values.Update(valueRange, SpreadsheetId, range);
            update.ValueInputOption = SpreadsheetsResource.ValuesResource.UpdateRequest.ValueInputOptionEnum.USERENTERED;
            update.Execute();
        }

        /// <summary>
        /// Reprices on every edit of the quantity box.
        /// </summary>
        private void KeyQuantity_OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            GetPrice();
        }

        /// <summary>
        /// Tiers are checked in rising order, and later ones overwrite earlier ones: under 10 keys
        /// gives 0%, 10 to 49 gives 10%, 50 to 99 gives 15%, and 100 or more gives 20%. For
        /// example, 60 keys match the first two tiers and end at 15%.
        /// </summary>
        private void GetDiscount()
        {
            _keyQuantity = int.Parse(KeyQua.Text);
            if (_keyQuantity < 10)
            {
                _discount = 0;
                Discount.Text = _discount + "%";
            }

            if (_keyQuantity >= 10)
            {
                DiscountPanel.Visibility = Visibility.Visible;
                _discount = 10;
                Discount.Text = _discount + "%";
            }

            if (_keyQuantity >= 50)
            {
                DiscountPanel.Visibility = Visibility.Visible;
                _discount = 15;
                Discount.Text = _discount + "%";
            }

            if (_keyQuantity >= 100)
            {
                DiscountPanel.Visibility = Visibility.Visible;
                _discount = 20;
                Discount.Text = _discount + "%";
            }
        }
    }
}
