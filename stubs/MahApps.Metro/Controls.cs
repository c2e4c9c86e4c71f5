// Stand-in for MahApps.Metro, which the NuGet registry here does not serve: the controls the
// add-in uses, each the plain WPF control underneath, under MahApps' XAML namespace.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }

    public class MetroHeader : HeaderedContentControl
    {
    }

    public class Tile : Button
    {
    }

    public class MetroProgressBar : ProgressBar
    {
    }

    public class FlipView : Selector
    {
        public static readonly DependencyProperty BannerTextProperty =
            DependencyProperty.Register(nameof(BannerText), typeof(string), typeof(FlipView));

        public string BannerText
        {
            get => (string) GetValue(BannerTextProperty);
            set => SetValue(BannerTextProperty, value);
        }
    }
}
