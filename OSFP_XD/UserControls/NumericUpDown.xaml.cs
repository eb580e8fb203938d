/*
 * Implements a WPF numeric spin box. Value lives in a dependency property, while Step, Minimum and
 * Maximum are plain fields, and each property setter raises PropertyChanged. The up and down
 * buttons and the arrow keys all go through goUp and goDown. Those move Value by Step, clamp it to
 * the matching bound, and then refocus the text box with its text selected. Typed text is filtered
 * per input chunk to digits, '.' and '-'.
 */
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

    public partial class NumericUpDown : UserControl, INotifyPropertyChanged, IComponentConnector
    {
        /// <summary>
        /// Bindings and styles call SetValue directly and skip the Value wrapper, so
        /// PropertyChanged is raised only when code assigns through the CLR property.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(NumericUpDown), new PropertyMetadata(0.0));
        private double _step = 1.0;
        private double _minimum = 0.0;
        /// <summary>
        /// The upper bound defaults to double.MaxValue, so stepping up is effectively unbounded,
        /// while stepping down stops at 0 unless Minimum is changed.
        /// </summary>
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
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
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
                    PropertyChanged(this, new PropertyChangedEventArgs("Step"));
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
                    PropertyChanged(this, new PropertyChangedEventArgs("Minimum"));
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
                    PropertyChanged(this, new PropertyChangedEventArgs("Maximum"));
                }
            }
        }
        public NumericUpDown()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Marking the key handled stops the TextBox from also treating Up and Down as caret
        /// movement.
        /// </summary>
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

        /// <summary>
        /// This checks only the upper bound. For example, Value 9.5, Step 1 and Maximum 10 give
        /// 10.5 &gt; 10, so Value becomes 10.
        /// </summary>
        private void goUp()
        {
            if (Value + _step > _maximum)
                Value = _maximum;
            else
                Value += _step;

            // Refocusing and selecting all means the next typed text replaces the shown number.
            txt.Focus();
            txt.SelectAll();
        }

        /// <summary>
        /// This checks only the lower bound. For example, Value 0.5, Step 1 and Minimum 0 give -0.5
        /// &lt; 0, so Value becomes 0.
        /// </summary>
        private void goDown()
        {
            if (Value - _step < _minimum)
                Value = _minimum;
            else
                Value -= _step;

            txt.Focus();
            txt.SelectAll();
        }

        /// <summary>
        /// Matches any run of characters other than digits, '.' and '-'. Each input chunk is tested
        /// on its own, so sequences such as "1-.-" still pass as a whole.
        /// </summary>
        private static readonly Regex _regex = new Regex("[^0-9.-]+");
        private static bool IsTextAllowed(string text)
        {
            return !_regex.IsMatch(text);
        }
        private void Txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true discards the typed text.
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void Txt_GotFocus(object sender, RoutedEventArgs e)
        {
            txt.SelectAll();
        }
    }
}
