using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using System.Windows.Input;

namespace Tallenex.LANTAVIA.CommonInterfaces.BaseClasses
{
    /// <summary>
    /// An implementation of INotifyPropertyChanged interface that allows setting a property that would raise the INotifyPropertyChanged interface
    /// </summary>
    public class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// For DLLs the PropertyChanged can be null if there are no subscribers.
        /// This will initialize the event to a dummy function that does nothing
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (c, e) => { };


        /// <summary>
        /// Notify the UI that if the member value has changed it will raise an event
        /// </summary>
        /// <typeparam name="T">The type of the changed property</typeparam>
        /// <param name="member">The property to check against</param>
        /// <param name="val">The property new value</param>
        /// <param name="propertyName">This is automatically passed by calling the function</param>
        protected virtual void SetProperty<T>(ref T member, T val, [CallerMemberName] string propertyName = null)
        {
            // Equal values raise nothing, which avoids a feedback loop between the binding and the
            // setter. Equals means reference equality for types that do not override it.
            if (object.Equals(member, val)) return;

            member = val;

            // The name comes from CallerMemberName, so calls made outside the property setter must
            // pass the name explicitly.
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Will raise the INotifyPropertyChanged by calling every objects PropertyChanged event
        /// If you wish to only raise this on a specific object consider using the SetProperty function
        /// </summary>
        /// <param name="propertyName">This is automatically passed by calling the function</param>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// An implementation of the commanding interface
    /// </summary>
    public class RelayCommandWithRS : ICommand
    {
        #region Fields
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;
        #endregion // Fields

        /// <summary>
        /// Requery is routed through CommandManager, so WPF re-evaluates CanExecute on input.
        /// Handlers are held by CommandManager, so no manual raising is needed.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        #region Constructors
        public RelayCommandWithRS(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommandWithRS(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            // A null predicate means the command can always execute.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
        #endregion // ICommand Members
    }

    /// <summary>
    /// An implementation of the commanding interface
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;
        /// <summary>
        /// Unlike RelayCommandWithRS, this does not follow CommandManager. Call OnCanExecuteChanged
        /// after state changes.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<object> execute) : this(execute, o => true)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // No null check: a null execute fails only when Execute is called, and a null
            // canExecute fails in CanExecute.
            _execute = execute;
            _canExecute = canExecute;
        }

        public void OnCanExecuteChanged()
        {
            if(CanExecuteChanged != null)
                CanExecuteChanged(this, new EventArgs());
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }

    /// <summary>
    /// An implementation of the commanding interface, using a typed parameter.
    /// </summary>
    public class RelayCommand<T> : ICommand where T : class
    {
        readonly Action<T> _execute;
        readonly Predicate<T> _canExecute;
        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<T> execute) : this(execute, (o) => true)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public void OnCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, new EventArgs());
        }

        public bool CanExecute(object parameter)
        {
            // A parameter that is not a T reaches the delegates as null.
            return _canExecute(parameter as T);
        }

        public void Execute(object parameter)
        {
            _execute(parameter as T);
        }
    }
}
