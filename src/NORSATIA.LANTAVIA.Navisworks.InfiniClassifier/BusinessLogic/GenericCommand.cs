/*
 * Wraps a delegate as an ICommand with a name; it can always run, and Execute passes its parameter
 * straight to the delegate.
 */
using System;
using System.Windows.Input;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic
{
    /// <summary>
    /// A command that can always run, known by its name.
    /// </summary>
    public class GenericCommand : ICommand
    {
        private readonly Action<object> _execute;

        public GenericCommand(Action<object> execute, string name)
        {
            _execute = execute;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Because CanExecute never changes, handlers are accepted and dropped, so this event is
        /// never raised.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter);
    }
}
