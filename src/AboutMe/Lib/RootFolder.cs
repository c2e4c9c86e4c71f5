/*
 * Resolves and creates the folders under the user's Documents folder that hold license files:
 * QuateVikRevit/About, with one subfolder per app id. The base folders are created when the type
 * first initializes, and the helpers create an app folder again whenever a path into it is
 * requested.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace AboutMe.Lib
{
    public class RootFolder
    {
        protected static readonly string DocumentFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        protected static readonly DirectoryInfo QuateVikFolder = Directory.CreateDirectory(Path.Combine(DocumentFolder, "QuateVikRevit"));

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static DirectoryInfo AboutDirectoryInfo = Directory.CreateDirectory(Path.Combine(QuateVikFolder.FullName, "About"));
        /// <summary>
        /// Applies to AppName below, whose value is the Title of this assembly's AssemblyTitle
        /// attribute.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]

        protected static string AppName = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyTitleAttribute>().Title;
    }

    public class LicenseFolders : RootFolder
    {
        public static string GeneralLicense = Path.Combine(AboutDirectoryInfo.FullName, "appId.json");

        public static DirectoryInfo AppIdFolder(string appId)
        {
            return Directory.CreateDirectory(Path.Combine(AboutDirectoryInfo.FullName, appId));
        }
        /// <summary>
        /// Path of the app's VNkey.json, which the renewal code deletes to force a new activation;
        /// calling this creates the app folder.
        /// </summary>
        public static string AppLicenseFile(string appId)
        {
            return Path.Combine(AppIdFolder(appId).FullName, "VNkey.json");
        }
    }
}
