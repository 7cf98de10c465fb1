/*
 * Event data carrying one flag, Reset, which is fixed at construction.
 */
using System;

namespace Garvanex.Data
{
    public class DataChangedEventArgs : EventArgs
    {
        public DataChangedEventArgs(bool reset)
        {
            this.Reset = reset;
        }

        public bool Reset { get; }
    }
}
