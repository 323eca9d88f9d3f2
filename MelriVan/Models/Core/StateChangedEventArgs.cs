/*
 * Event arguments that carry a single untyped CommonData payload.
 */
using System;

namespace MelriVan.Models.Core
{
    public class StateChangedEventArgs : EventArgs
    {
        public object CommonData { get; set; }
    }
}
