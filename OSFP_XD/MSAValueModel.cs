/*
 * A bindable row describing one byte: its value as hex text, as a decimal byte and as ASCII text,
 * with an address, page, description and selection flag. Setting Hex, Decimal, Ascii or Selected
 * raises PropertyChanged, so a bound view refreshes. Address, dAddress, Page and Description are
 * auto properties that raise nothing. The three value forms are stored separately and never
 * derived from one another, so whoever sets one must keep the others consistent.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace OSFP_XD
{
    public class MSAValueModel : INotifyPropertyChanged
    {
        public string Hex
        {
            get
            {
                return _hex;
            }
            set
            {
                _hex = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Hex"));
            }
        }
        public byte Decimal
        {
            get
            {
                return _decimal;
            }
            set
            {
                _decimal = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Decimal"));
            }
        }
        public string Ascii
        {
            get
            {
                return _ascii;
            }
            set
            {
                _ascii = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Ascii"));
            }
        }

        /// <summary>
        /// Address holds text and dAddress holds a byte, and nothing here keeps them in step.
        /// </summary>
        public string Address { get; set; } = "";
        public byte dAddress { get; set; } = 0;
        public byte Page { get; set; } = 0;
        private string _hex = "";
        private byte _decimal = 0;
        private string _ascii = "";
        public string Description { get; set; } = "";

        private bool _selected = false;
        /// <summary>
        /// A view bound to this flag sees changes made from code.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
    }
}
