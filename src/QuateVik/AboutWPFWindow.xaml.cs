/*
 * Builds the support window shown inside Revit, with user greeting, app licence status, donation
 * options and store links for a set of apps. The constructor wires the view model, resolves which
 * app id to show (a JSON file in Documents, else a fixed default), then hides or shows the
 * donation and ads panels from the view model's paid list and a per-app JSON flag. Licence checks
 * run when an app is chosen: an online entitlement web service first, then a local licence file,
 * then a Google Sheets tab named after the app id. The view model, Revit application and licence
 * dates are static, so every instance of this window shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using AboutMe;
using AboutMe.Lib;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Sheets.v4;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serialization.Json;
using RestSharp.Serializers;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Button = System.Windows.Controls.Button;
using DataFormat = System.Windows.DataFormat;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.Forms.MessageBox;
using Point = System.Windows.Point;
using TextBox = System.Windows.Controls.TextBox;

// ReSharper disable InconsistentNaming
// ReSharper disable StringLiteralTypo

namespace QuateVik
{
    public partial class AboutWPFWindow
    {
        /// <summary>
        /// Static so the static helpers GetUserId and LicensedText can read the login user id; the
        /// constructor overwrites it on each new window.
        /// </summary>
        public static Autodesk.Revit.ApplicationServices.Application App;
        /// <summary>
        /// Store detail page prefix; an app id is appended to form each app's page address.
        /// </summary>
        private readonly string _preWeb = @"https://apps.autodesk.com/RVT/en/Detail/Index?id=";

        /// <summary>
        /// Reads the view model, the images and both JSON files, so the view model and the image
        /// folder must be ready before this window is created.
        /// </summary>
        public AboutWPFWindow(UIApplication uiapp, AboutVm vm)
        {
            InitializeComponent();

            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            // Stored in a static field, so a second window replaces the view model used by the
            // static helpers of the first.
            _vm = vm;
            DataContext = vm;
            Icon = mlaConstraint.IconWindow;
            UiApp = uiapp;
            UiDoc = uiapp.ActiveUIDocument;
            Doc = UiDoc.Document;
            App = uiapp.Application;
            MainWindow.Title = "SUPPORT BOX";
            UserName.Header = "Welcome " + App.Username + " ♥";

            userId = App.LoginUserId;

            KeyIcon.Source = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "License.png")));
            AdsBanner.Source = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "Ads Banner.png")));
            CopyIcon.Source = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "copy.png")));
            DonationNote.Text = "- Plugin improvement support\n- Remove ads\n- Personal plugin UI";

            
            try
            {
                // The app id can come from appId.json under Documents\QuateVikRevit\About. A
                // missing or bad file is ignored, and the default below is used instead.
                ReadJson();
            }
            catch (Exception)
            {
                // ignored
            }

            // Reached when the JSON file is missing or unreadable, or when it gives no AppId;
            // ReadDonateInfo and GetAppName below need a non-empty id.
            if (string.IsNullOrEmpty(_vm.AppId))
            {
                _vm.AppId = "4498090464200969540";
            }

            // Paid users do not see the donation panel or the ads. For the others, the donate
            // settings button is shown only when the per-app donateQuatevik.json has Status true.
            if (GetPaidStt(_vm.AppId) == "Paid")
            {
                DonatePanel.Visibility = Visibility.Collapsed;
                AdsButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                try
                {
                    ReadDonateInfo();
                    if (_status)
                    {
                        DonateSetting.Visibility = Visibility.Visible;
                    }
                }
                catch (Exception)
                {
                }
            }
            // Runs after the paid check so the app list picks the app whose id was resolved above.
            GetAppName(_vm.AppId);
            _vm.ExcelImage = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "Excel export icon.png")));
            _vm.MergeImage = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "Icon app.png")));
            _vm.FmlImage = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "FamilyManager120x120.png")));
            _vm.DimImage = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "Auto Dim 120x120.png")));
            _vm.SaveImage = new BitmapImage(new Uri(Path.Combine(mlaConstraint.ImageFolder, "AutoSave Icon 120x120.png")));
        }

        #region Revit Variable
        /// <summary>
        /// The full read and write spreadsheet scope, requested for the service account credential
        /// built in Init.
        /// </summary>
        private static readonly string[] Scopes = {SheetsService.Scope.Spreadsheets};

        private static readonly string ApplicationName = "Submit Comment";

        private static readonly string sheet = "AppList";

        private static readonly string SpreadsheetId = "YOUR_SPREADSHEET_ID";
        public UIDocument UiDoc;
        public Document Doc;
        public UIApplication UiApp;
        private readonly string userId;
        private readonly List<string> appList;
        /// <summary>
        /// Shared by the instance handlers and the static sheet and JSON helpers, which read AppId,
        /// PaidDict and FullDict from it.
        /// </summary>
        private static AboutVm _vm;
        private static SheetsService service;
        private readonly string _webAddress;
        private static DirectoryInfo directory;
        /// <summary>
        /// Its folder properties supply the image and content paths used throughout this window.
        /// </summary>
        private static readonly MNConstraint mlaConstraint = new MNConstraint(null);
        private static readonly string jsonFileGeneral = "appId.json";
        private bool _status;
        private string _userId;
        /// <summary>
        /// Set together with _endDate by ReadJson(jsonFile) and read only by LicensedText, so that
        /// call must come first.
        /// </summary>
        private static int _remainingDays;
        private static string _endDate;
        private static readonly string _none = "<None>";
        #endregion
        #region Email Link

        /// <summary>
        /// The link is opened in the default handler, and marking the event handled stops the
        /// hyperlink from navigating by itself.
        /// </summary>
        private void HandleRequestNavigateEmail(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(email.NavigateUri.ToString()));
            e.Handled = true;
        }

        private void HandleRequestNavigate1(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(hl01.NavigateUri.ToString()));
            e.Handled = true;
        }

        #endregion

        private void DonateBankBtn(object sender, RoutedEventArgs e)
        {
            VNContact.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Reads the service account JSON from the content folder on every call and builds a new
        /// Sheets service; a missing file throws FileNotFoundException to the caller.
        /// </summary>
        private static void Init()
        {
            GoogleCredential credential;
            using (var stream = new FileStream(Path.Combine(mlaConstraint.ContentsFolder, "submit-comment-d350b5aba8ef.json"), FileMode.Open, FileAccess.Read))
                credential = GoogleCredential.FromStream(stream)
                                             .CreateScoped(Scopes);

            // Create Google Sheets API service.
            service = new SheetsService(new Google.Apis.Services.BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName,
            });
        }

        /// <summary>
        /// Returns rows of cells from columns A to Z of the given tab; short rows hold fewer cells,
        /// so callers index inside try blocks and check the result for null.
        /// </summary>
        internal static IList<IList<object>> GetRows(string sheet)
        {
            Init();
            // Specifying Column range for reading...
            var range = $"{sheet}!A:Z";

            // Define request parameters.
            var request = service.Spreadsheets.Values.Get(SpreadsheetId, range);

            // A blocking network call on the calling thread, so the UI waits until the sheet
            // answers or the request throws.
            var response = request.Execute();
            return response.Values;
        }

        /// <summary>
        /// Paid means only that the app id is a key in the view model's PaidDict; every other id,
        /// including an unknown one, counts as Free.
        /// </summary>
        private string GetPaidStt(string appId)
        {
            return _vm.PaidDict.ContainsKey(appId) ? "Paid" : "Free";
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void Hyperlink_RequestNavigate2(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        #region<< FindVisualChildren >>

        //find all children of a visual.
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // A null root yields nothing instead of throwing.
            if (depObj != null)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);
                    // Depth-first pre-order: a matching child is yielded before any of its
                    // descendants, then the search goes down that branch before the next sibling.
                    if (child != null && child is T) yield return (T) child;

                    foreach (var childOfChild in FindVisualChildren<T>(child)) yield return childOfChild;
                }
            }
        }


        // Finds the visual child from the list if its exists
        public static childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            // Returns the first match in FindVisualChildren order and stops the walk there.
            foreach (var child in FindVisualChildren<childItem>(obj))
                return child;

            // Null when the tree holds no element of that type.
            return null;
        }

        #endregion
        
        private void HiddenActive_Btn(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("I Love U ♥(｡◕‿◕｡)");
        }

        /// <summary>
        /// Hides this window while the licence key dialog is open, then copies its chosen app and
        /// status text back so both windows agree.
        /// </summary>
        private void ActiveKey_Btn(object sender, RoutedEventArgs e)
        {
            MainWindow.Visibility = Visibility.Hidden;
            var activeNew = new LicenseKeyWd(UiApp, _vm) {Owner = MainWindow};
            activeNew.ShowDialog();
            ActiveApps.SelectedIndex = activeNew.ActiveApps.SelectedIndex;
            LicenseStt.Text = activeNew.LicenseStt.Text;
            MainWindow.Visibility = Visibility.Visible;
        }

        #region Read Json near Revit
        /// <summary>
        /// JSON shape of appId.json; only the AppId field is read.
        /// </summary>
        public class AppIdClass
        {
            public string AppId;
        }

        /// <summary>
        /// Throws when the file is missing or unreadable, and a null body yields a
        /// NullReferenceException; the constructor swallows both.
        /// </summary>
        public static void ReadJson()
        {
            // CreateDirectory makes the folder if needed and returns it unchanged when it already
            // exists.
            directory = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "QuateVikRevit", "About"));
            var text = File.ReadAllText(Path.Combine(directory.FullName, jsonFileGeneral));
            var appIdClass = JsonConvert.DeserializeObject<AppIdClass>(text);
            _vm.AppId = appIdClass.AppId;
        }
        /// <summary>
        /// Must run after AppId is final, because the folder name is the app id; the result lands
        /// in _status for the constructor.
        /// </summary>
        public void ReadDonateInfo()
        {
            directory = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "QuateVikRevit", "About", _vm.AppId));
            var text = File.ReadAllText(Path.Combine(directory.FullName, "donateQuatevik.json"));
            var donateClass = JsonConvert.DeserializeObject<DonateClass>(text);
            _status = donateClass.Status;
        }
        #endregion

        #region Donation
        /// <summary>
        /// The handler is async void, so the rest runs after the await on the UI thread while the
        /// user keeps working.
        /// </summary>
        private async void CopyEmail_Btn(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText("contact@support.example");
            var gw = new GuideWD();
            gw.GuideText.Text = "Copied!";
            gw.Show();
            gw.Top = 100;
            // The "Copied!" notice stays for one second without blocking the UI thread.
            await Task.Delay(1000);
            gw.Close();
        }

        private void DonateBtn(object sender, RoutedEventArgs e)
        {
            Process.Start("https://paypal.me/sampleauthor");
            ShowDonateSettings();
        }

        private void BuyCoffeeBtn(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.buymeacoffee.com/sampleauthor");
            ShowDonateSettings();
        }

        private void DonateSetting_OnClick(object sender, RoutedEventArgs e)
        {
            ShowDonateSettings();
        }

 
        /// <summary>
        /// True means the donation settings may open; false only when a DonatedList row matches
        /// this app and user and has a value in its sixth cell.
        /// </summary>
        public bool CheckDonateInfo()
        {
            try
            {
                _userId = App.LoginUserId;
                // Without a Revit login, the MAC address of the first interface that is up stands
                // in as the user id; it can stay null when no interface is up.
                if (string.IsNullOrEmpty(_userId))
                    _userId = NetworkInterface.GetAllNetworkInterfaces()
                                              .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                                              .Select(nic => nic.GetPhysicalAddress().ToString()).FirstOrDefault();
                var rangeDonate = "DonatedList";
                var values = GetRows(rangeDonate);
                if (values != null && values.Count > 0)
                {
                    foreach (var row in values)
                    {
                        // Fifth cell is the app id, third is the user id; a row with fewer than
                        // six cells throws, which ends the loop and falls through to true.
                        if (row[4].ToString() == _vm.AppId && row[2].ToString() == _userId)
                        {
                            if (!string.IsNullOrEmpty(row[5].ToString())) return false;
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            // Also reached when the sheet is empty, unreachable or has no matching row, so
            // failures never block the donation settings.
            return true;
        }

        /// <summary>
        /// CheckDonateInfo must run first because it sets _userId, which is passed to the donation
        /// key window.
        /// </summary>
        private void ShowDonateSettings()
        {
            if(!CheckDonateInfo()) return;
            Window donateWindow = new DonateKeyWd(App.Username, _userId, _vm.AppId)
            {
                Owner = MainWindow
            };
            MainWindow.Visibility = Visibility.Hidden;
            donateWindow.ShowDialog();
            // Shown after the dialog closes, so the settings button stays available for later
            // edits.
            DonateSetting.Visibility = Visibility.Visible;
            MainWindow.Visibility = Visibility.Visible;
        }
        #endregion

        public class DonateClass
        {
            public bool Status;
        }

        #region Get Active Key
        
        /// <summary>
        /// JSON shape used both for the local licence file and for the entitlement reply; the
        /// entitlement check reads only IsValid.
        /// </summary>
        public class LicenseClass
        {
            public bool IsValid { get; set; }
            public bool EnableVNKey;
            public string AppId;
            public string ActiveKey;
            public DateTime Expiration;
            public int RemainingDays;
        }

        /// <summary>
        /// Fills _endDate and _remainingDays for LicensedText; throws when the file is missing or
        /// malformed.
        /// </summary>
        public static void ReadJson(string jsonFile)
        {
            var text = File.ReadAllText(jsonFile);
            var licenseClass = JsonConvert.DeserializeObject<LicenseClass>(text);
            // Formatting with the invariant culture keeps the month, day, year order regardless of
            // the Windows locale.
            _endDate = licenseClass.Expiration.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            // Parsing back drops the time, so the span runs from midnight of the expiry day; Days
            // truncates, so an expiry 2 days 9 hours ahead gives 2, and a date already past gives
            // zero or a negative number.
            _remainingDays = (DateTime.ParseExact(_endDate, "MM/dd/yyyy", CultureInfo.InvariantCulture) - DateTime.Now).Days;

        }

        // The status for a license read by ReadJson(jsonFile).
        internal static string LicensedText()
        {
            return "This product is licensed!\n" +
                   string.Format("Expiration date: {0} ({1} days left)", _endDate, _remainingDays);
        }

        /// <summary>
        /// Same rule as in CheckDonateInfo: Revit login id first, else the MAC of the first
        /// interface that is up, else null.
        /// </summary>
        internal static string GetUserId()
        {
            if(!string.IsNullOrEmpty(App.LoginUserId)) return App.LoginUserId;
            return NetworkInterface.GetAllNetworkInterfaces()
                                   .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                                   .Select(nic => nic.GetPhysicalAddress().ToString()).FirstOrDefault();
        }

        /// <summary>
        /// Looks in the tab named after the app id for the first row whose sixth cell equals the
        /// user id; that row alone decides the result.
        /// </summary>
        private static bool CheckUsedUser(string userId)
        {
            // Errors from the sheet request are not caught here and reach
            // ActiveApps_OnSelectionChanged, which reports them in a message box.
            var values = GetRows(_vm.AppId);

            foreach (var row in values)
            {
                try
                {
                    // A short row throws here and is skipped by the catch below, so later rows are
                    // still checked.
                    if (row[5].ToString() != userId) continue;
                    var columnE = row[4].ToString();

                    // A fifth cell of "0" or "2" marks the user as not licensed; any other value,
                    // including an empty one, counts as licensed.
                    switch (columnE)
                    {
                        case "0":
                        case "2":
                            return false;
                    }

                    return true;
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // No matching row means not licensed.
            return false;
        }

        #region Entitlement
        /// <summary>
        /// Returns true only when the store answers 200 OK and the reply deserializes with IsValid
        /// set; network, status and parse failures all give false.
        /// </summary>
        private bool Entitlement(string appId, string userId)
        {
            var isValid = false;
            // Look up entitlement information.
            try
            {
                var request = new RestClient("https://apps.autodesk.com/");
                // The user and app ids travel as query parameters of a GET request.
                var reqLookup = new RestRequest {Resource = "webservices/checkentitlement", Method = Method.GET};
                reqLookup.AddParameter("userid", userId);
                reqLookup.AddParameter("appid", appId);

                var queryResult = request.Execute(reqLookup);

                if (queryResult.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        var deserialize = new JsonDeserializer();
                        var result = deserialize.Deserialize<LicenseClass>(queryResult);
                        isValid = result.IsValid;
                    }
                    catch
                    {
                        // A body that does not fit LicenseClass counts as not entitled rather than
                        // as an error.
                        isValid = false;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return isValid;
        }

        #endregion

        /// <summary>
        /// Index 0 is the prompt entry; any other pick looks up the app id and runs the licence
        /// checks in order.
        /// </summary>
        private void ActiveApps_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ActiveApps.SelectedIndex == 0)
            {
                LicenseStt.Text = _vm.LicenseStt = "Select an app to check the license";
                PaidPanel.Visibility = Visibility.Hidden;
                return;
            }
            // The cast to object makes == compare references, so only the exact string instance
            // held in FullDict matches; with no match the key is null.
            var appId = _vm.FullDict.FirstOrDefault(x => (object) x.Value == ActiveApps.SelectedItem).Key;
            _vm.AppId = appId;
            PaidPanel.Visibility = Visibility.Visible;
            _vm.LicenseStt = "--Not activated--";
            var gw = new GuideWD();
            gw.GuideText.Text = "Checking license... Please wait...";
            gw.Show();
            try
            {
                var userId = GetUserId();
                // The online entitlement wins; the local licence file is read only when the store
                // says no.
                if (Entitlement(_vm.AppId, userId))
                {
                    _vm.LicenseStt = "License status: OK!";
                }
                else if (File.Exists(LicenseFolders.AppLicenseFile(_vm.AppId)))
                {
                    // Loads the expiry date before CheckUsedUser so LicensedText can show the days
                    // left when the sheet confirms the user.
                    ReadJson(LicenseFolders.AppLicenseFile(_vm.AppId));
                    // A local file alone is not enough: the sheet must still list this user with
                    // an accepted status.
                    if (CheckUsedUser(userId))
                    {
                        _vm.LicenseStt = LicensedText();
                    }
                    else
                    {
                        _vm.LicenseStt = "License Status: Expired!";
                        RenewButton.Visibility = Visibility.Visible;
                    }
                }
                else if (CheckUsedUser(userId))
                {
                    // No local file but the sheet lists the user, so the licence exists and only
                    // needs activation on this machine; otherwise the status stays Not activated.
                    _vm.LicenseStt =  "License is available!\nPlease reactivate.";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to connect to license server! " + ex.Message, string.Empty, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
                // Runs even after an error, so the visible text always matches the view model and
                // the wait notice always closes.
                LicenseStt.Text = _vm.LicenseStt;
                gw.Close();
            }
        }

        #endregion
        
        #region Remaining Days
        /// <summary>
        /// Starts on the prompt item, then the first listed app, and finally the paid app's display
        /// name when the id is in PaidDict.
        /// </summary>
        private void GetAppName(string appId)
        {
            ActiveApps.SelectedItem = _none;
            ActiveApps.SelectedItem = _vm.AppList.FirstOrDefault();
            if (_vm.PaidDict.ContainsKey(appId))
                ActiveApps.SelectedItem = _vm.PaidDict[appId];
        }

        #endregion

        /// <summary>
        /// Opens the store page for the current app only when the user picks the command link;
        /// cancel or close does nothing.
        /// </summary>
        private void BuyAstore_btn(object sender, RoutedEventArgs e)
        {
            var dialog = new TaskDialog("Autodesk Store")
            {
                AllowCancellation = true
            };
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "Go to Autodesk Store");
            dialog.MainContent = "To download/purchase an app you need to be signed into the Autodesk App Store and Revit\n\nYour plugin will be activated immediately.\n";

            var dialogResult = dialog.Show();
            if (dialogResult == TaskDialogResult.CommandLink1)
            {
                Process.Start(_preWeb + _vm.AppId);
            }
         }

        /// <summary>
        /// Hides this window for as long as the modal licence request form is open.
        /// </summary>
        private void PaypalBcm_Btn(object sender, RoutedEventArgs e)
        {
            MainWindow.Visibility = Visibility.Hidden;
            var licenseForm = new GetNewLicense(Doc.Application, _vm);
            licenseForm.ShowDialog();
            MainWindow.Visibility = Visibility.Visible;
        }

        private void ExcelApp_Btn(object sender, RoutedEventArgs e)
        {
            // The app is found by its exact display name in FullDict; if the name is absent the
            // key is null and only the prefix is opened.
            var storeStartInfo = new ProcessStartInfo(_preWeb + _vm.FullDict.FirstOrDefault(x => x.Value == "[REVIT] Export/ Import Excel").Key);
            Process.Start(storeStartInfo);
        }

        private void MergeImage_Btn(object sender, RoutedEventArgs e)
        {
            var storeStartInfo = new ProcessStartInfo(_preWeb + _vm.FullDict.FirstOrDefault(x => x.Value == "[REVIT] Export sheets to DWG").Key);
            Process.Start(storeStartInfo);
        }

        private void FmlImage_Btn(object sender, RoutedEventArgs e)
        {
            var storeStartInfo = new ProcessStartInfo(_preWeb + _vm.FullDict.FirstOrDefault(x => x.Value == "[REVIT] Family Manager").Key);
            Process.Start(storeStartInfo);
        }

        private void DimImage_Btn(object sender, RoutedEventArgs e)
        {
            var storeStartInfo = new ProcessStartInfo(_preWeb + _vm.FullDict.FirstOrDefault(x => x.Value == "[REVIT] AutoDim-MEP").Key);
            Process.Start(storeStartInfo);
        }

        private void SaveImage_Btn(object sender, RoutedEventArgs e)
        {
            var storeStartInfo = new ProcessStartInfo(_preWeb + _vm.FullDict.FirstOrDefault(x => x.Value == "[REVIT] AutoSaveCC").Key);
            Process.Start(storeStartInfo);
        }

        /// <summary>
        /// Reuses the licence form in renewal mode: the nested initializers set properties on the
        /// form's existing controls before it opens.
        /// </summary>
        private void RenewBtn(object sender, RoutedEventArgs e)
        {
            var licenseForm = new GetNewLicense(Doc.Application, _vm)
            {
                MainMrg = {Text = "Please complete your payment within 7 days after the renewal is successful."},
                GetPlanPanel = {Visibility = Visibility.Visible},
                RenewButton = {Visibility = Visibility.Visible},
                QuantityPanel = {Visibility = Visibility.Hidden}
            };
            licenseForm.ShowDialog();
        }

        /// <summary>
        /// Only the first three slides get a banner; any other index keeps the current text.
        /// </summary>
        private void FlipView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var flipView = (MahApps.Metro.Controls.FlipView) sender;
            switch (flipView.SelectedIndex)
            {
                case 0:
                    flipView.BannerText = "Cupcakes!";
                    break;
                case 1:
                    flipView.BannerText = "Xbox!";
                    break;
                case 2:
                    flipView.BannerText = "Chess!";
                    break;
            }
        }

        private void AdsButton_OnClick(object sender, RoutedEventArgs e)
        {
            Process.Start("https://apps.autodesk.com/RVT/en/Detail/Index?id=849509114565997396");
        }
    }

    /// <summary>
    /// Revit entry point: opens the support window as a modal child of the Revit main window.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class QuateVikInfoCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiapp = commandData.Application;
            var parentPointer = uiapp.MainWindowHandle ;
            var wd = new AboutWPFWindow(uiapp ,new AboutVm());
            // Setting Owner to Revit's window handle keeps the dialog above Revit and centred with
            // it.
            var helper = new System.Windows.Interop.WindowInteropHelper(wd) {Owner = parentPointer};
            wd.ShowDialog();
            // Succeeded is returned whatever happened in the window.
            return Result.Succeeded;
        }
    }
}
