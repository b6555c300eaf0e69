/*
 * An attached property that turns a FrameworkElement into a collector of validation errors. Set to
 * true, the element listens for Validation.Error events bubbling up from bound descendants.
 * Bindings raise that event only when NotifyOnValidationError is on. Each event refreshes the
 * error stored on the DataContext, which must be a ViewModelBaseWithUIValidation, keyed by the
 * binding path. The entry is taken from the errors still present on the source element, or removed
 * when none remain.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using System.Windows.Data;

namespace Tallenex.LANTAVIA.CommonInterfaces.UI.UiValidationBase
{
    public static class UIValidation
    {
        public static readonly DependencyProperty IsUIValidationErrorSinkProperty;

        static UIValidation()
        {
            IsUIValidationErrorSinkProperty = DependencyProperty.RegisterAttached(
                "IsUIValidationErrorSink",
                typeof(bool),
                typeof(UIValidation),
                new PropertyMetadata(false, IsErrorSinkPropertyChangedCallback));
        }

        /// <summary>
        /// The value must be a bool, because the property is registered with type bool.
        /// </summary>
        public static void SetIsUIValidationErrorSink(DependencyObject obj, object value)
        {
            obj.SetValue(IsUIValidationErrorSinkProperty, value);
        }

        public static bool GetIsUIValidationErrorSink(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsUIValidationErrorSinkProperty);
        }

        /// <summary>
        /// Runs on every value change: true adds the handler, false removes it.
        /// </summary>
        public static void IsErrorSinkPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement feDependencyObject = dependencyObject as FrameworkElement;

            // Attaching to anything other than a FrameworkElement throws here, when the value
            // changes.
            if (!(dependencyObject is FrameworkElement))
                throw new ArgumentException("IsUIValidationErrorSink property could be attached only to FrameworkElement descendants");

            // RemoveHandler can use a fresh delegate because delegates to the same static method
            // compare equal.
            if ((bool)e.NewValue)
                feDependencyObject.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(HandleErrorEvent));
            else
                feDependencyObject.RemoveHandler(Validation.ErrorEvent, new RoutedEventHandler(HandleErrorEvent));
        }

        public static void HandleErrorEvent(object sender, RoutedEventArgs e)
        {
            ValidationErrorEventArgs validationErrorEvent = (ValidationErrorEventArgs)e;
            // Errors that carry no validation rule are ignored entirely.
            if (validationErrorEvent.Error.RuleInError == null)
                return;

            ViewModelBaseWithUIValidation vm = ((FrameworkElement)sender).DataContext as ViewModelBaseWithUIValidation;

            if (vm == null)
            {
                Debug.WriteLine("UIValidation.IsUIValidationErrorSink attached property's HandleError encountered an error: DataContext does not implement IUIValidationErrorSink");
                PresentationTraceSources.DataBindingSource.TraceEvent(TraceEventType.Error, 0, "UIValidation.IsUIValidationErrorSink attached property's HandleError encountered an error: DataContext does not implement IUIValidationErrorSink");
                return;
            }

            // Both added and removed errors end up here. Instead of reading the event's action,
            // the code looks up the current rule-based errors on the element that raised the
            // event.
            ValidationError firstError = Validation.GetErrors((DependencyObject)validationErrorEvent.OriginalSource).FirstOrDefault(err => err.RuleInError != null);

            // The key is the binding path exactly as written, for example "Person.Name" for a
            // nested path.
            string propertyName = ((BindingExpression)validationErrorEvent.Error.BindingInError).ParentBinding.Path.Path;
            if (firstError == null)
            {
                vm.RemoveUIValidationError(propertyName);
            }
            else
            {
                string errorText = (string)firstError.ErrorContent;
                vm.AddUIValidationError(propertyName, errorText);
            }
            // Marking the event handled stops it from also reaching outer sinks.
            validationErrorEvent.Handled = true;
        }
    }
}
