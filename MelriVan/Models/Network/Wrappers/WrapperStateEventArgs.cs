/*
 * Carries a wrapper state with an optional AppException for StateChanged handlers; both are fixed
 * at construction.
 */
using System;

namespace MelriVan.Models.Network.Wrappers
{
    public class WrapperStateEventArgs : EventArgs
    {
        internal WrapperStateEventArgs(WrapperStateEnum state, AppException aEx)
        {
            State = state;
            AppException = aEx;
        }

        public AppException AppException { get; }
        public WrapperStateEnum State { get; }
    }
}
