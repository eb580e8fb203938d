/*
 * Builds each IGraph as a SciChartGraph and copies the caller's title, units, second-axis factor,
 * color-grading, periodic, theme, aspect-ratio and title-display settings onto it before returning
 * it; nothing is drawn here.
 */
namespace ML.GraphManager
{
    public static class GraphFactory
    {
        public static IGraph GetNewGraph(string name, string xUnit, string yUnit, string x2Unit, double x2Factor, bool isColorGraded, bool isPeriodic, bool lightTheme, double desiredAspectRatio, bool displayTitle)
        {
            SciChartGraph graph = new SciChartGraph();
            graph.GraphTitle = name;
            graph.XUnit = xUnit;
            graph.YUnit = yUnit;
            graph.X2Unit = x2Unit;
            graph.X2Factor = x2Factor;
            graph.IsColorGraded = isColorGraded;
            graph.IsPeriodic = isPeriodic;
            graph.LightTheme = lightTheme;
            graph.DesiredAspectRatio = desiredAspectRatio;
            graph.DisplayTitle = displayTitle;
            return graph;
        }
    }
}
