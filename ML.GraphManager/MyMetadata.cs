/*
 * Per-point metadata holding a selection flag; each IsSelected assignment raises PropertyChanged
 * for "IsSelected" when a handler is attached, even if the value is unchanged.
 */
using SciChart.Charting.Model.DataSeries;
using System.ComponentModel;

namespace ML.GraphManager
{
    public class MyMetadata : IPointMetadata, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }
    }
}
