/*
 * Passes the pane's events to its UpsertPropertiesViewModel: loading calls ViewLoaded, and a class
 * chosen in the list is passed to UpdateClassSelection (a cleared selection gives null). When the
 * DataContext is not that view model, both calls do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Tallenex.Gui.Controls;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.UI
{
    /// <summary>
    /// The pane: sign-in, the class to write, its two properties, autofill and copy, and
    /// metafields.
    /// </summary>
    public partial class UpsertPropertiesView : UserControl
    {
        public UpsertPropertiesView()
        {
            InitializeComponent();
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as UpsertPropertiesViewModel)?.ViewLoaded();
        }

        private void Classes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as UpsertPropertiesViewModel)?.UpdateClassSelection.Execute(((ListBox)sender).SelectedItem);
        }

        private void Link_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            HttpLinkLauncher.OpenLink(e.Uri.OriginalString);
            // Marks the navigation as handled once the link has been handed to the default
            // browser.
            e.Handled = true;
        }
    }
}
