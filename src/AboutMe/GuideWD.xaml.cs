using MahApps.Metro.Controls;

namespace AboutMe
{
    /// <summary>
    /// A short notice ("Copied!", "Checking license... Please wait..."); the callers set the text,
    /// show it and close it.
    /// </summary>
    public partial class GuideWD : MetroWindow
    {
        public GuideWD()
        {
            InitializeComponent();
        }
    }
}
