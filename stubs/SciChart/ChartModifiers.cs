// Stand-in for SciChart: chart modifiers, which keep their settings; none reacts to the mouse,
// so SelectionChanged is never raised here.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;
using SciChart.Charting.Visuals.Annotations;

namespace SciChart.Charting.ChartModifiers
{
    /// <summary>
    /// Only two buttons here; SciChart's ExecuteOn also offers the right button and other mouse
    /// triggers.
    /// </summary>
    public enum ExecuteOn
    {
        MouseLeftButton,
        MouseMiddleButton
    }

    /// <summary>
    /// Only None here; SciChart's ClipMode also has modes that clip or stretch at the extents.
    /// </summary>
    public enum ClipMode
    {
        None
    }

    public abstract class ChartModifierBase : FrameworkElement
    {
        public ExecuteOn ExecuteOn { get; set; }
    }

    [ContentProperty("ChildModifiers")]
    public class ModifierGroup : ChartModifierBase
    {
        public ModifierGroup()
        {
            ChildModifiers = new ObservableCollection<ChartModifierBase>();
        }

        public ModifierGroup(params ChartModifierBase[] childModifiers)
        {
            ChildModifiers = new ObservableCollection<ChartModifierBase>(childModifiers);
        }

        public ObservableCollection<ChartModifierBase> ChildModifiers { get; }
    }

    public class RolloverModifier : ChartModifierBase
    {
    }

    public class MouseWheelZoomModifier : ChartModifierBase
    {
    }

    public class ZoomExtentsModifier : ChartModifierBase
    {
    }

    public class DataPointSelectionModifier : ChartModifierBase
    {
    }

    public class RubberBandXyZoomModifier : ChartModifierBase
    {
        public bool IsXAxisOnly { get; set; }
        public bool ZoomExtentsY { get; set; }
        public bool IsAnimated { get; set; }
    }

    public class ZoomPanModifier : ChartModifierBase
    {
        public ClipMode ClipModeX { get; set; }
    }

    public class SeriesSelectionModifier : ChartModifierBase
    {
        public Style SelectedSeriesStyle { get; set; }

        // Never raised: nothing is selected by the mouse.
#pragma warning disable CS0067
        public event EventHandler SelectionChanged;
#pragma warning restore CS0067
    }

    public class VerticalSliceModifier : ChartModifierBase
    {
        public ObservableCollection<VerticalLineAnnotation> VerticalLines { get; } = new ObservableCollection<VerticalLineAnnotation>();
    }
}
