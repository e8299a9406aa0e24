/*
 * Holds a numeric cell's text with its allowed range, its signedness and a converter from text to
 * a 64-bit value. Validate, Trim and CompareTo all go through the converter. When none is
 * supplied, it defaults to Int64 parsing that tolerates whitespace. The class itself never parses
 * or changes the stored text.
 */
using System;
using System.Globalization;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class Range32CellTreeTableViewCellData : GenericCellTreeTableViewCellData
    {
        public delegate long Range32ValueConverter(string stValue, bool bSigned);

        private long _lMin;
        private long _lMax;
        private bool _bSigned;
        private string _stValue;
        private Range32ValueConverter _converter;

        public Range32CellTreeTableViewCellData(string stValue, long lMin, long lMax, bool bSigned, Range32ValueConverter converter)
        {
            Initialize(stValue, lMin, lMax, bSigned, converter);
        }

        /// <summary>
        /// Signed cells get the Int32 range. Unsigned cells get 0 to 4294967295, the UInt32 range
        /// held as long.
        /// </summary>
        public Range32CellTreeTableViewCellData(string stValue, bool bSigned)
        {
            if (bSigned)
            {
                Initialize(stValue, Int32.MinValue, Int32.MaxValue, bSigned, null);
            }
            else
            {
                Initialize(stValue, UInt32.MinValue, UInt32.MaxValue, bSigned, null);
            }
        }

        private void Initialize(string stValue, long lMin, long lMax, bool bSigned, Range32ValueConverter converter)
        {
            _converter = converter;
            if (_converter == null)
            {
                _converter = new Range32ValueConverter(DefaultConverter);
            }
            _stValue = stValue;
            _bSigned = bSigned;
            _lMin = lMin;
            _lMax = lMax;
        }

        public override GenericCellDataType Type
        {
            get { return GenericCellDataType.Range32; }
        }

        public override string ToString()
        {
            try
            {
                // A null stored value throws here and is reported as empty text.
                return _stValue.ToString();
            }
            catch { }
            return String.Empty;
        }

        public long Min
        {
            get { return _lMin; }
        }

        public long Max
        {
            get { return _lMax; }
        }

        public bool Signed
        {
            get { return _bSigned; }
        }

        public bool Validate(string stValue)
        {
            try
            {
                // Returns false both for text the converter rejects and for values out of range.
                // For example, unsigned "5000000000" parses but exceeds 4294967295.
                long lValue = _converter(stValue, _bSigned);
                return (lValue >= _lMin) && (lValue <= _lMax);
            }
            catch
            {
                return false;
            }
        }

        public string Trim(string stValue)
        {
            // Unlike Validate, this lets a conversion failure reach the caller. A parsed value is
            // clamped into Min to Max, so unsigned "5000000000" becomes "4294967295".
            long lValue = _converter(stValue, _bSigned);
            if (lValue < _lMin)
            {
                lValue = _lMin;
            }
            else if (lValue > _lMax)
            {
                lValue = _lMax;
            }
            return lValue.ToString();
        }

        public string Value
        {
            get { return _stValue; }
        }

        public override int CompareTo(object obj)
        {
            Range32CellTreeTableViewCellData other = obj as Range32CellTreeTableViewCellData;
            if (other != null)
            {
                try
                {
                    // Compares as numbers when both values convert, so "9" sorts before "10".
                    // Otherwise it falls back to text order.
                    return _converter(_stValue, _bSigned).CompareTo(other._converter(other._stValue, other._bSigned));
                }
                catch { }
            }
            return ToString().CompareTo(obj.ToString());
        }

        public Range32ValueConverter Converter
        {
            get { return _converter; }
        }

        private long DefaultConverter(string stValue, bool bSigned)
        {
            // Surrounding whitespace is always allowed, but a sign only for signed cells, so
            // unsigned "-5" or "+5" throws a FormatException.
            NumberStyles numStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
            if (bSigned)
            {
                numStyle |= NumberStyles.AllowLeadingSign;
            }
            return Int64.Parse(stValue, numStyle);
        }
    }
}
