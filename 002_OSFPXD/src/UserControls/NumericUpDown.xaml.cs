using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace OSFP_XD.UserControls
{
    public delegate void ExportLogHandler(object sender, ExportLogEventArgs e);

    public class NumericUpDown : UserControl, INotifyPropertyChanged, IComponentConnector
    {
        public static DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(NumericUpDown), new PropertyMetadata(0.0));
        private double _step = 1.0;
        private double _minimum = 0.0;
        private double _maximum = double.MaxValue;
        public event PropertyChangedEventHandler PropertyChanged;

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set
            {
                SetValue(ValueProperty, value);
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs($"Value"));
                }
            }
        }

        public double Step
        {
            get { return _step; }
            set
            {
                _step = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs($"Step"));
                }
            }
        }

        public double Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs($"Minimum"));
                }
            }
        }

        public double Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs($"Maximum"));
                }
            }
        }
        public NumericUpDown()
        {
            InitializeComponent();
        }
        
        private void Txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                goUp();
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                goDown();
                e.Handled = true;
            }
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            goUp();
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            goDown();
        }

        private void goUp()
        {
            if (Value + _step > _maximum)
                Value = _maximum;
            else
                Value += _step;

            txt.Focus();
            txt.SelectAll();
        }

        private void goDown()
        {
            if (Value - _step < _minimum)
                Value = _minimum;
            else
                Value -= _step;

            txt.Focus();
            txt.SelectAll();
        }

        private static readonly Regex _regex = new Regex("[^0-9.-]+");
        private static bool IsTextAllowed(string text)
        {
            return !_regex.IsMatch(text);
        }
        private void Txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void Txt_GotFocus(object sender, RoutedEventArgs e)
        {
            txt.SelectAll();
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocator = new Uri("/OSFP-XD;component/usercontrols/numericupdown.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.txt = (TextBox)target;
                    this.txt.PreviewKeyDown += new KeyEventHandler(this.Txt_PreviewKeyDown);
                    this.txt.PreviewTextInput += new TextCompositionEventHandler(this.Txt_PreviewTextInput);
                    this.txt.GotFocus += new RoutedEventHandler(this.Txt_GotFocus);
                    return;
                case 2:
                    this.up = (Button)target;
                    this.up.Click += new RoutedEventHandler(this.Up_Click);
                    return;
                case 3:
                    this.down = (Button)target;
                    this.down.Click += new RoutedEventHandler(this.Down_Click);
                    return;
                default:
                    _contentLoaded = true;
                    return;
            }
        }

        internal TextBox txt;
        internal Button up;
        internal Button down;
        private bool _contentLoaded;
    }
}
