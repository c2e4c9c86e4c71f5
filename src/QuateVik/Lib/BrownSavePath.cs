/*
 * Shows standard Windows file dialogs to save a family file or to open project or image files. The
 * chosen path or paths go into static properties, so every instance and caller shares them. Each
 * method returns true only when the user confirms the dialog. A single pick is written to PathX
 * and a multi-pick to PathXs, so callers must read the property that matches the flag they passed.
 * On cancel, both properties keep whatever an earlier call stored.
 */
using System.IO;
using Autodesk.Revit.DB;
using Microsoft.Win32;

namespace QuateVik.Lib

{
    public class BrownSavePath
    {
        /// <summary>
        /// Stays null until a single-file dialog is confirmed; later calls overwrite it.
        /// </summary>
        public static string PathX { get; set; }

        /// <summary>
        /// Starts as an empty array, so reading it before any multi-select yields no paths instead
        /// of null.
        /// </summary>
        public static string[] PathXs { get; set; } = new string[] { };

        public static string FolderPathX { get; set; }



        //Save file
        public bool BrownSavePathX(bool checkExist, string fileName)
        {
            var saveFileDialog1 = new SaveFileDialog();
            // GetFullPath turns the combined temp-folder string into an absolute path for the
            // dialog's starting folder.
            string tempFolder = Path.GetTempPath() + @"\FQUL";
            saveFileDialog1.InitialDirectory = Path.GetFullPath(tempFolder);
            saveFileDialog1.Title = @"Shared Family File";
            // When checkExist is true, the dialog only accepts a name that already exists, so the
            // save dialog can also pick an existing family; OverwritePrompt still asks before an
            // existing file is chosen for saving.
            saveFileDialog1.CheckFileExists = checkExist;
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.CheckPathExists = true;
            // Appended when the user types a name without an extension, e.g. "Door" becomes
            // "Door.rfa".
            saveFileDialog1.DefaultExt = "rfa";
            saveFileDialog1.Filter = @"Family files (*.rfa)|*.rfa|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;
            // Puts the process's current directory back after the dialog closes, so relative paths
            // elsewhere are not shifted by browsing.
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.FileName = fileName;
            // ShowDialog returns a nullable bool; comparing with true treats both false and null
            // as a cancel.
            bool? result = saveFileDialog1.ShowDialog();
            if (result == true)
            {
                PathX = saveFileDialog1.FileName;
                return true;
            }
            else
            {
                return false;
            }
        }

        //Open file
        public bool BrownOpenRfa(bool multiFiles)
        {
            var openFileDialog1 = new OpenFileDialog();
            string tempFolder = Path.GetTempPath() + @"\FQUL";
            openFileDialog1.InitialDirectory = Path.GetFullPath(tempFolder);
            openFileDialog1.Title = @"Revit Projects";
            openFileDialog1.Filter = @"Revit Projects (*.rvt)|*.rvt|All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.Multiselect = multiFiles;
            // Exactly one of the two branches runs, so only one dialog appears per call.
            if (multiFiles)
            {
                bool? result = openFileDialog1.ShowDialog();
                if (result == true)
                {
                    PathXs = openFileDialog1.FileNames;
                    return true;
                }
            }
            if (!multiFiles)
            {
                bool? result = openFileDialog1.ShowDialog();
                if (result == true)
                {
                    PathX = openFileDialog1.FileName;
                    return true;
                }
            }
          
            // Reached only when the dialog was cancelled.
            return false;
        }


        //Open file image
        public bool BrownOpenImg(bool multiFiles)
        {
            var openFileDialog1 = new OpenFileDialog();
            string tempFolder = Path.GetTempPath() + @"\FQUL";
            openFileDialog1.InitialDirectory = Path.GetFullPath(tempFolder);
            openFileDialog1.Title = @"Image Files";
            // With a single filter entry, FilterIndex 1 is the only choice and all four extensions
            // show together.
            openFileDialog1.Filter = @"Image Files|*.jpg;*.jpeg;*.png;*.bmp";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.Multiselect = multiFiles;
            if (multiFiles)
            {
                bool? result = openFileDialog1.ShowDialog();
                if (result == true)
                {
                    PathXs = openFileDialog1.FileNames;
                    return true;
                }
            }

            if (!multiFiles)
            {
                bool? result = openFileDialog1.ShowDialog();
                if (result == true)
                {
                    PathX = openFileDialog1.FileName;
                    return true;
                }
            }

            return false;
        }

    }

 }
