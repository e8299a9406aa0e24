/*
 * Carries one symbol string with an event; it is set in the constructor and read-only from
 * outside.
 */
namespace BelraRio.Controls
{
    using System;

    public class SymbolEventArgs : EventArgs
    {
        public SymbolEventArgs(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; private set; }
    }
}
