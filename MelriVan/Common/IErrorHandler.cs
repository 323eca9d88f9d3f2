/*
 * Contract for a sink that receives exceptions, used by FireAndForgetSafeAsync.
 */
using System;

namespace MelriVan.Common
{
    public interface IErrorHandler
    {
        void HandleError(Exception ex);
    }
}
