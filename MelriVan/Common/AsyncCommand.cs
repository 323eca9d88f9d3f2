/*
 * Wraps an asynchronous delegate as an ICommand for bindings, with an optional CanExecute
 * predicate and an optional error handler. A binding's Execute starts ExecuteAsync without
 * awaiting it, and FireAndForgetSafeAsync passes any exception from that task to the error
 * handler.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MelriVan.Common
{
    public class AsyncCommand<T> : IAsyncCommand<T>
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Set for the duration of the awaited delegate; while it is true, CanExecute returns
        /// false, so a second call that arrives mid-run is skipped.
        /// </summary>
        private bool _isExecuting;
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        private readonly IErrorHandler _errorHandler;

        public AsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, IErrorHandler errorHandler = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Can execute command?
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(T parameter)
        {
            if (_isExecuting)
                return false;
            return _canExecute?.Invoke(parameter) ?? true;
        }

        /// <summary>
        /// Execute in async mode
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public async Task ExecuteAsync(T parameter)
        {
            if (CanExecute(parameter))
            {
                try
                {
                    _isExecuting = true;
                    await _execute(parameter);
                }
                finally
                {
                    // Reset in finally so a throwing delegate does not leave the command blocked;
                    // the exception still reaches the caller of ExecuteAsync.
                    _isExecuting = false;
                }
            }
            // Raised after each attempt, including a skipped one, so bound controls query
            // CanExecute again.
            RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Command Property Change
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => CanExecute((T)parameter);

        void ICommand.Execute(object parameter) => ExecuteAsync((T)parameter).FireAndForgetSafeAsync(_errorHandler);
    }

    /// <summary>
    /// Command without a parameter; the parameter a binding passes is ignored.
    /// </summary>
    public class AsyncCommand : AsyncCommand<object>
    {
        /// <summary>
        /// Only the execute delegate is passed on, so this form has no predicate and no error
        /// handler.
        /// </summary>
        public AsyncCommand(Func<Task> execute) : base(_ => execute())
        {
        }
    }
}
