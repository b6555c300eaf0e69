/*
 * A modal dialog that asks the user for one text value. ShowDialog(title, text, initial) fills in
 * the title, label and textbox, then shows the window. OK accepts only when the trimmed text is
 * not in ReservedNames and, if CheckIsValidFileName is set, passes the file-name check; otherwise
 * the dialog stays open. UserValue returns the text as typed, without trimming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using Tallenex.LANTAVIA.Mui;
using Tallenex.LANTAVIA.Utilities;

namespace Tallenex.LANTAVIA.CommonInterfaces.UI
{
    /// <summary>
    /// Interaction logic for GetValue.xaml
    /// </summary>
    public partial class GetValue : Window
    {
        private List<string> _reservedNames = null;
        private bool _setLocationByMouse = false;

        public List<string> ReservedNames
        {
            get { return _reservedNames; }
            set { _reservedNames = value; }
        }
        public string UserValue
        {
            get
            {
                return this.tbValue.Text;
            }
        }

        public bool CheckIsValidFileName { get; set; }

        public GetValue(bool setLocationByMouse = false)
        {
            _setLocationByMouse = setLocationByMouse;
            InitializeComponent();
            // Startup location is switched to Manual so that the Left and Top values set in
            // OnLoaded are the ones used.
            if (setLocationByMouse)
            {
                this.Loaded += OnLoaded;
                WindowStartupLocation = WindowStartupLocation.Manual;
            }
        }

        void OnLoaded( object sender, RoutedEventArgs e)
        {
            if (_setLocationByMouse)
            {
                WindowStateSettingsHelper.SetFormLocationByMouse(this);
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // The comparison is exact and case-sensitive, against the trimmed input. The reserved
            // entries themselves are not trimmed. For example, with "Main" reserved, the input "
            // Main " triggers the warning.
            if (!CollectionUtils.IsNullOrEmptyIList(_reservedNames) && _reservedNames.Any(x => x == tbValue.Text.Trim()))
            {
                MessageBox.Show(Mui.Localization.GetString("messageEnterUniqueName"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = false;
                return;
            }
            // A name that fails the check returns here and leaves the dialog open.
            if (CheckIsValidFileName && !FileNameUtils.IsFileNameValid(tbValue.Text.Trim(), true))
            {
                e.Handled = false;
                return;
            }
            // Setting DialogResult on a window shown as a dialog makes ShowDialog return true to
            // the caller.
            this.DialogResult = true;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        public bool? ShowDialog(string title, string displayText, string initialValue)
        {
            this.Title = title;
            labelValue.Content = displayText;
            tbValue.Text = initialValue;
            return (base.ShowDialog());
        }
    }
}
