// Stand-in for SciChart: chart annotations, which keep their position and look; none is drawn
// or dragged, so DragEnded is never raised here.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting.Visuals.Axes;

namespace SciChart.Charting.Visuals.Annotations
{
    /// <summary>
    /// This stub has only AboveChart, while SciChart's AnnotationCanvas also has BelowChart, XAxis
    /// and YAxis.
    /// </summary>
    public enum AnnotationCanvas
    {
        AboveChart
    }

    /// <summary>
    /// This stub has only TopLeft, while SciChart's LabelPlacement also has Auto, Axis, the four
    /// sides and the other three corners.
    /// </summary>
    public enum LabelPlacement
    {
        TopLeft
    }

    public abstract class AnnotationBase : Control
    {
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(AnnotationBase));

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register("Stroke", typeof(Brush), typeof(AnnotationBase));

        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof(double), typeof(AnnotationBase), new PropertyMetadata(1.0));

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        // Data coordinates on the annotation's axes.
        public IComparable X1 { get; set; }
        public IComparable X2 { get; set; }
        public IComparable Y1 { get; set; }
        public IComparable Y2 { get; set; }

        public string XAxisId { get; set; } = NumericAxis.DefaultAxisId;
        public string YAxisId { get; set; } = NumericAxis.DefaultAxisId;
        public bool IsHidden { get; set; }
        public bool IsSelected { get; set; }
        public AnnotationCanvas AnnotationCanvas { get; set; }

        // Never raised: nothing is dragged.
#pragma warning disable CS0067
        public event EventHandler DragEnded;
#pragma warning restore CS0067
    }

    public class LineAnnotation : AnnotationBase
    {
    }

    // A horizontal or vertical line that may show its value in a label.
    public abstract class LabelledLineAnnotation : AnnotationBase
    {
        public static readonly DependencyProperty ShowLabelProperty =
            DependencyProperty.Register("ShowLabel", typeof(bool), typeof(LabelledLineAnnotation));

        public bool ShowLabel
        {
            get { return (bool)GetValue(ShowLabelProperty); }
            set { SetValue(ShowLabelProperty, value); }
        }

        public LabelPlacement LabelPlacement { get; set; }
    }

    public class HorizontalLineAnnotation : LabelledLineAnnotation
    {
    }

    public class VerticalLineAnnotation : LabelledLineAnnotation
    {
    }
}
