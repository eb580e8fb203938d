/*
 * Draws each point as a diamond with corners half the marker's width and height from its center,
 * filled then outlined with a round-capped pen.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Drawing.Common;

namespace ML.GraphManager
{
    public class DiamondPointMarker : BasePointMarker
    {
        public override void Draw(IRenderContext2D context, IEnumerable<Point> centers)
        {
            IBrush2D brush = context.CreateBrush(Fill);
            IPen2D pen = context.CreatePen(Stroke, AntiAliasing, (float)StrokeThickness, 1.0, null, PenLineCap.Round);
            float hw = (float)(Width * 0.5);
            float hh = (float)(Height * 0.5);
            foreach (Point p in centers)
            {
                double top = p.Y - hh, bottom = p.Y + hh, left = p.X - hw, right = p.X + hw;
                // Repeating the top vertex closes the outline; Width 10, Height 6 at (50,20) gives
                // corners (50,17), (55,20), (50,23), (45,20).
                Point[] pts = new Point[] { new Point(p.X, top), new Point(right, p.Y), new Point(p.X, bottom), new Point(left, p.Y), new Point(p.X, top) };
                context.FillPolygon(brush, pts);
                context.DrawLines(pen, pts);
            }
        }
    }

}
