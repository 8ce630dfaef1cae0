using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    public class LoginPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private string _title = "Login";
        private string _userName;
        private string _password;
        private bool _isPassword = true;
        private bool _isChecked;
        private bool _isBusy;
        private DelegateCommand _checkedCommand;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool IsPassword
        {
            get => _isPassword;
            set => SetProperty(ref _isPassword, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// The show-password check box: a checked box shows the password in plain text.
        /// </summary>
        public DelegateCommand CheckedCommand => _checkedCommand ?? (_checkedCommand = new DelegateCommand(ExecuteCheckedCommand));

        public LoginPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        private void ExecuteCheckedCommand()
        {
            IsPassword = !IsChecked;
        }
    }
}
