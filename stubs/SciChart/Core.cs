// Stand-in for SciChart: export formats, the update suspender and the numeric range.
using System;

namespace SciChart.Core
{
    public enum ExportType
    {
        Png,
        Bmp
    }
}

namespace SciChart.Core.Framework
{
    public interface IUpdateSuspender : IDisposable
    {
    }
}

namespace SciChart.Data.Model
{
    public interface IRange
    {
        IComparable Min { get; set; }
        IComparable Max { get; set; }

        void SetMinMax(double min, double max);
    }

    // A range of doubles; Min and Max come back as boxed doubles.
    public class DoubleRange : IRange
    {
        double min;
        double max;

        public DoubleRange(double min, double max)
        {
            this.min = min;
            this.max = max;
        }

        public IComparable Min
        {
            get { return min; }
            set { min = Convert.ToDouble(value); }
        }

        public IComparable Max
        {
            get { return max; }
            set { max = Convert.ToDouble(value); }
        }

        public void SetMinMax(double min, double max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
