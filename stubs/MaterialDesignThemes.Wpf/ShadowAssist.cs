// Stand-in for MaterialDesignThemes.Wpf, which the NuGet registry here does not serve: the shadow
// depth attached property the add-in sets on its windows. Nothing draws a shadow from it here.
using System.Windows;

namespace MaterialDesignThemes.Wpf
{
    public enum ShadowDepth
    {
        Depth0
    }

    public static class ShadowAssist
    {
        public static readonly DependencyProperty ShadowDepthProperty = DependencyProperty.RegisterAttached(
            "ShadowDepth", typeof(ShadowDepth), typeof(ShadowAssist), new PropertyMetadata(ShadowDepth.Depth0));

        public static void SetShadowDepth(DependencyObject element, ShadowDepth value)
        {
            element.SetValue(ShadowDepthProperty, value);
        }
    }
}
