/*
 * Highlights selected points of a stacked column series by refilling them with the series' own
 * color at the configured alpha, default 0xFF; unselected points get null, keeping the normal
 * fill.
 */
using System.Windows.Media;

using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PaletteProviders;
using SciChart.Charting.Visuals.RenderableSeries;

namespace ML.GraphManager
{
    public class SelectedPointPaletteProvider : IFillPaletteProvider
    {
        private byte opacity_ = 0xFF;
        public SelectedPointPaletteProvider()
        { }

        public SelectedPointPaletteProvider(byte opacity)
        {
            opacity_ = opacity;
        }

        public void OnBeginSeriesDraw(IRenderableSeries rSeries)
        {
        }

        public Brush OverrideFillBrush(IRenderableSeries rSeries, int index, IPointMetadata metadata)
        {
            StackedColumnRenderableSeries colSeries = rSeries as StackedColumnRenderableSeries;
            // Only the RGB of the series' SolidColorBrush fill is reused: opacity 0x80 over
            // #FF3366CC gives #803366CC.
            Color col = (colSeries.Fill as SolidColorBrush).Color;
            return (null != metadata && metadata.IsSelected) ? new SolidColorBrush(Color.FromArgb(opacity_, col.R, col.G, col.B)) : null;
        }
    }
}
