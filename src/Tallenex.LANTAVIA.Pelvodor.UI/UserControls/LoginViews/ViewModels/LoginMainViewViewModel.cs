/*
 * Backs the login view: the view binds email, password and remember-me, and ConnectCommand is
 * enabled only while the email is not blank and the password is not empty. Executing the command
 * authenticates against the endpoint passed to the constructor. On success it either stores the
 * credentials or removes a saved Lantavia.json from the temp folder, then closes the view. Any
 * exception during these steps shows a localized error instead.
 */
using Tallenex.LANTAVIA.Pelvodor.Models.DTO;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
using Tallenex.LANTAVIA.Mui;
using System;
using System.IO;
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace Tallenex.LANTAVIA.Pelvodor.UI.UserControls.LoginViews.ViewModels
{
    public class LoginMainViewViewModel : ViewModelBaseWithUIValidation
    {
        private string _apiEndPoint;

        private Api _apiClassifier;

        private bool _rememberMe;
        private string _email;
        private SecureString _password;

        private string _errorMessage;
        private Visibility _errorMessageVisible = Visibility.Collapsed;

        #region Properties


        public Api ApiClassifier
        {
            get { return _apiClassifier; }
            set { _apiClassifier = value; }
        }
        public bool RememberMe
        {
            get { return _rememberMe; }
            set { SetProperty(ref _rememberMe, value); OnPropertyChanged(); }
        }
        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); OnPropertyChanged(); }
        }
        public SecureString Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); OnPropertyChanged(); }
        }


        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }

        public Visibility ErrorMessageVisible
        {
            get { return _errorMessageVisible; }
            set { SetProperty(ref _errorMessageVisible, value); }
        }

        #endregion Properties

        #region Commands

        public RelayCommand ConnectCommand { get; set; }

        #endregion Commands

        public LoginMainViewViewModel(string apiEndPoint)
        {
            _apiEndPoint = apiEndPoint;
            this.InitCommands();
            this.InitHandlers();
        }

        private void InitCommands()
        {
            this.ConnectCommand = new RelayCommand(this.ExecuteConnectCommand, this.CanExecuteConnectCommand);
        }

        private void InitHandlers()
        {
            // Each property change, including ErrorMessage and ErrorMessageVisible, re-raises
            // CanExecuteChanged, so the connect button follows edits to Email and Password.
            this.PropertyChanged += delegate
            {
                ConnectCommand.OnCanExecuteChanged();
            };
        }

        private void ExecuteConnectCommand(object obj)
        {
            // Hides the previous error before each attempt; it is shown again only if something
            // below throws.
            ErrorMessageVisible = Visibility.Collapsed;
            try
            {
                // The password is read from the PasswordBox passed as the command parameter, not
                // from the Password property; any other parameter sends a null password.
                _apiClassifier = Api.Authenticate(_apiEndPoint, _email, (obj as PasswordBox)?.Password);
                // A null result without an exception saves nothing, keeps the view open and shows
                // no error.
                if (_apiClassifier != null)
                {
                    var lantaviaFilePath = Path.Combine(Path.GetTempPath(), "Lantavia.json");
                    if (_rememberMe)
                    {
                        var newCreds = new Creds
                        {
                            Eml = Email,
                            Ky = (obj as PasswordBox)?.Password
                        };
                        newCreds.WriteCreds();
                    }
                    else
                    {
                        if (File.Exists(lantaviaFilePath))
                        {
                            File.Delete(lantaviaFilePath);
                        }
                    }
                    this.CloseView(true);
                }
            }
            catch (Exception)
            {
                ErrorMessageVisible = Visibility.Visible;
                // With no format arguments, string.Format returns the localized text unchanged;
                // the second argument is the fallback text.
                ErrorMessage = string.Format(Mui.Localization.GetString("messageLofinFailedIncorrectEmailOrPass", "Login failed. Email or password are incorrect."));
            }
        }

        private bool CanExecuteConnectCommand(object obj)
        {
            var credentialsValid = false;
            try
            {
                // The Password property must also be set, even though login uses the PasswordBox
                // text; the catch turns any exception, such as Length on a disposed SecureString,
                // into a disabled command.
                credentialsValid = !string.IsNullOrWhiteSpace(_email) && _password != null && _password.Length > 0;
            }
            catch { }
            return credentialsValid;
        }
    }
}
