using System.Windows;
using Tallenex.LANTAVIA.Pelvodor.UI.UserControls.LoginViews.ViewModels;

namespace Tallenex.LANTAVIA.Pelvodor.UI.UserControls.LoginViews.Views
{
    /// <summary>
    /// The sign-in dialog; it closes with the result the view model gives.
    /// </summary>
    public partial class LoginMainView : Window
    {
        public LoginMainView(LoginMainViewViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Close += result => DialogResult = result;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((LoginMainViewViewModel)DataContext).Password = passwordBox.SecurePassword;
        }
    }
}
