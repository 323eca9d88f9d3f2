using System;
using System.Threading.Tasks;

namespace MelriVan.Common
{
    public static class TaskUtilities
    {
        /// <summary>
        /// Spustí úlohu bez čekání, výjimku předá obsluze chyb
        /// </summary>
        internal static async void FireAndForgetSafeAsync(this Task task, IErrorHandler handler = null)
        {
            // Every exception from the task is caught here, so none escapes the async void method;
            // with no handler it is discarded.
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                handler?.HandleError(ex);
            }
        }
    }
}
