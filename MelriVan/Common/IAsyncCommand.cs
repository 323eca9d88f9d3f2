using System.Threading.Tasks;
using System.Windows.Input;

namespace MelriVan.Common
{
    /// <summary>
    /// The typed ExecuteAsync lets callers await completion; the ICommand members remain for
    /// bindings.
    /// </summary>
    public interface IAsyncCommand<T> : ICommand
    {
        Task ExecuteAsync(T parameter);

        ///<returns>
        /// <c>true</c> if this command can be executed; otherwise, <c>false</c>.
        /// </returns>
        bool CanExecute(T parameter);
    }
}
