/*
 * Exception whose message is built once at construction. It fills a localized format with the
 * rejected text and the allowed minimum and maximum.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class Range32CellOutOfRangeException : Exception
    {
        private readonly string _stMessage;
        public Range32CellOutOfRangeException(string stValue, long lMin, long lMax)
        {
            _stMessage = String.Format(PropertyControlStrings.Range32Cell_OutOfRangeException_Text,
                                       stValue, lMin, lMax);
        }

        public override string Message
        {
            get { return _stMessage; }
        }
    }
}
