using System;
using System.Windows.Controls;

namespace Tallenex.LANTAVIA.Pelvodor.UI.UserControls.CustomControls
{
    /// <summary>
    /// Applies values while marking the change as not made by the user
    /// </summary>
    /// <typeparam name="T">Type of the applied value</typeparam>
    public class UserChange<T>
    {
        /// <summary>
        /// Action that applies the value
        /// </summary>
        private Action<T> _action;

        /// <summary>
        /// Is user triggeared change
        /// </summary>
        public bool IsUserChange { get; private set; } = true;

        public UserChange(Action<T> action)
        {
            this._action = action;
        }

        public void Set(T val)
        {
            try
            {
                // Cleared first so handlers raised by the action see a code-made change.
                this.IsUserChange = false;
                this._action.Invoke(val);
            }
            finally
            {
                // Restored even if the action throws, so later edits count as user changes again.
                this.IsUserChange = true;
            }
        }
    }
}
