/*
 * Builds the add-in's ribbon name, icon file names and folder paths, all derived in the
 * constructor from the folder that holds the executing assembly. Folders nest as
 * ContentsFolder/Resources/Help, Image and Setting. The constructor also loads the window icon
 * into a BitmapImage, so Resources/Image/About.ico is read whenever an instance is created. The
 * ControlledApplication parameter is not read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using Autodesk.Revit.ApplicationServices;

namespace QuateVik
{
    public class MNConstraint
    {
        public string RibbonName;
        public string ContentsFolder;
        public string ResourcesFolder;
        public string HelpFolder;
        public string ImageFolder;
        public string SettingFolder;
        public string DllFolder;
        public string MessageBoxCaption;
        public string Icon16x16;
        public string Icon32x32;
        public string Other32x32;
        public string Other16x16;
        public string IconWindowICO;
        public string iconWindowPath;
        public Uri iconWindowUri;
        public BitmapImage IconWindow;
        //path file
        public string HelperPath;


        //shared param
        public string SharedParamsPath;
        /// <summary>
        /// These group names and SharedParamsPath are left null by the constructor.
        /// </summary>
        public string SharedParamsGroup_STR;
        public string SharedParamsGroup_ARC;
        public string SharedParamsGroup_MEP;

        //constructor
        public MNConstraint(ControlledApplication a = null)
        {
            RibbonName = "MLAce";
            Icon16x16 = "QuateVik16x16.png";
            Icon32x32 = "QuateVik32x32.png";
            IconWindowICO = "About.ico";
            Other32x32 = "Other32x32.png";
            Other16x16 = "Other16x16.png";

            
            // Uses the DLL's own location, so the paths follow wherever the add-in is installed
            // rather than Revit's working directory.
            ContentsFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            MessageBoxCaption = RibbonName + " - Effective Add-ins for Autodesk Revit";
            ResourcesFolder = Path.Combine(ContentsFolder, "Resources");
            HelpFolder = Path.Combine(ResourcesFolder, "Help");
            ImageFolder = Path.Combine(ResourcesFolder, "Image");
            SettingFolder = Path.Combine(ResourcesFolder, "Setting");

            HelperPath = Path.Combine(HelpFolder, "Export DWG Guide.pdf");

            iconWindowPath = Path.Combine(ImageFolder, IconWindowICO);
            // UriKind.Absolute needs a rooted path, which holds because ContentsFolder comes from
            // a full assembly location.
            iconWindowUri = new Uri(iconWindowPath, UriKind.Absolute);
            IconWindow = new BitmapImage(iconWindowUri);
            DllFolder = ContentsFolder;
       
        }
    }
}
