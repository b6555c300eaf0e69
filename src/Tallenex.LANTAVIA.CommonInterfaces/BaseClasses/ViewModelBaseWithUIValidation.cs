using Tallenex.LANTAVIA.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Tallenex.LANTAVIA.CommonInterfaces.BaseClasses
{
    /// <summary>
    /// Class used for View Models, which need to implement the close event handler.
    /// </summary>
    public class ViewModelBaseWithUIValidation : BindableBase
    {
        /// <summary>
        /// The windows that defines the actual UI view.
        /// The viewmodel itself can also have close event, in which the true or false can be specified.
        /// Used only when view model is loaded in window. 
        /// </summary>
        public Window ParentUIWindow { get; set; }

        /// <summary>
        /// The windows that defines the actual UI view.
        /// Used only when view is loaded inside a content control.
        /// </summary>
        public ContentControl ParentUIControl { get; set; }

        /// <summary>
        /// An event used to close a view.
        /// </summary>
        public event Action<bool> Close;

        /// <summary>
        /// Mirrors whether _uiErrors has any entries. It is kept in step only by the add and remove
        /// methods below.
        /// </summary>
        protected bool _hasErrors;

        /// <summary>
        /// Only works if ui has validation defined and ui sets them.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return _hasErrors;
            }
            set
            {
                SetProperty(ref _hasErrors, value);
            }
        }

        /// <summary>
        /// Only works if ui has validation defined and ui sets them.
        /// </summary>
        protected Dictionary<string, string> _uiErrors = new Dictionary<string, string>();

        /// <summary>
        /// Only works if ui has validation defined and ui sets them.
        /// </summary>
        public Dictionary<string, string> UiErrors
        {
            get
            {
                return _uiErrors;
            }
            set
            {
                SetProperty(ref _uiErrors, value);
            }
        }

        /// <summary>
        /// Method called from View when loaded. Can be used to set stuff after data is present.
        /// </summary>
        public virtual void ViewLoaded()
        {
        }

        /// <summary>
        /// Method called from Window when closing.
        /// </summary>
        /// <param name="parameter"></param>
        public virtual bool CanClose(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Called when view would like to close. Will invoke the Close event of the actual view.
        /// </summary>
        public void CloseView(bool result)
        {
            // Does nothing when no view has subscribed to Close.
            if (Close != null)
                Close(result);
        }

        public virtual void AddUIValidationError(string propertyPath, string errorContent)
        {
            // The indexer replaces an existing message for the same path, so each property keeps
            // only its latest error.
            UiErrors[propertyPath] = errorContent;
            // The UiErrors indexer above would already fail on a null dictionary, so this null
            // check does not protect the add.
            HasErrors = (_uiErrors?.Count > 0);
        }

        public virtual void RemoveUIValidationError(string propertyPath)
        {
            // Removing a path that is absent is allowed, and HasErrors is recomputed anyway.
            UiErrors.Remove(propertyPath);
            HasErrors = (_uiErrors?.Count > 0);
        }
    }
}
