// Stand-in for SciChart: the XAML namespace and the ThemeManager. A theme is only a name kept
// on the element; nothing is restyled.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.Axes")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.Annotations")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.ChartModifiers")]

namespace SciChart.Charting
{
    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(string), typeof(ThemeManager));

        // The names of the themes, in a fixed order that callers index into.
        public static IList<string> AllThemes { get; } = new ReadOnlyCollection<string>(new[]
        {
            "BlackSteel", "BrightSpark", "Chrome", "Electric",
            "ExpressionDark", "ExpressionLight", "Oscilloscope", "SciChartv4Dark"
        });

        public static string GetTheme(DependencyObject element)
        {
            return (string)element.GetValue(ThemeProperty);
        }

        public static void SetTheme(DependencyObject element, string theme)
        {
            element.SetValue(ThemeProperty, theme);
        }
    }
}
