/*
 * Holds the about window's data: which apps are paid, the names shown in the app list, and the
 * active key and license status bound to the view. The constructor fills the dictionaries, which
 * are keyed by app id, and copies the paid app names into AppList.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using QuateVik;

namespace AboutMe.Lib
{
public class AboutVm : ViewModelBase
{
    private static readonly string _none = "<None>";
    /// <summary>
    /// The AppList field initializer runs before this body, so "&lt;None&gt;" stays the first
    /// entry, followed by the paid apps in PaidDict order.
    /// </summary>
    public AboutVm()
    {
        PaidDict.Add("849509114565997396", "[REVIT] Export sheets to DWG");
        foreach (var key in PaidDict)
        {
            AppList.Add(key.Value);
        }
        FullDict.Add("4498090464200969540", "[REVIT] Export/ Import Excel");
        FullDict.Add("3640599144768356580", "[REVIT] AutoSaveCC");
        FullDict.Add("849509114565997396", "[REVIT] Export sheets to DWG");
        FullDict.Add("2700870753247119018", "[REVIT] AutoDim-MEP");
        FullDict.Add("8116176681148238771", "[REVIT] Family Manager");
        FullDict.Add("5050554935397692049", "[REVIT] Align Views");
        FullDict.Add("6698986130621090105", "[REVIT] Lock Project & Login");
    }
    public List<string> AppList { get; set; } = new List<string>() { _none };
    public BitmapImage ExcelImage { get; set; }
    public BitmapImage MergeImage { get; set; }
    public BitmapImage FmlImage {  get; set; }
    public BitmapImage DimImage {  get; set; }
    public BitmapImage SaveImage { get; set; }

    /// <summary>
    /// Set by the caller; GetNewLicense reads it as the app whose key and sheets it works on.
    /// </summary>
    public string AppId;
    public Dictionary<string, string> PaidDict = new Dictionary<string, string>();
    /// <summary>
    /// Maps every app id known here to its display name; Add throws on a repeated id.
    /// </summary>
    public Dictionary<string, string> FullDict = new Dictionary<string, string>();

    private string _activeKey;
    /// <summary>
    /// Raises PropertyChanged on every set, even when the value is unchanged.
    /// </summary>
    public string ActiveKey
    {
        get => _activeKey;
        set
        {
            _activeKey = value;
            OnPropertyChanged("ActiveKey");
        }
    }

    private string _licenseStt;
    public string LicenseStt
    {
        get => _licenseStt;
        set
        {
            _licenseStt = value;
            OnPropertyChanged("LicenseStt");
        }
    }
}
}
