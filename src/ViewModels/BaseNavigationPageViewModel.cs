/*
 * Remembers the agent id the page is navigated to with and hands it on when Book Now opens the
 * prospect registration page, so the agent travels with each booking that starts here.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The agent's home page in the shell: Book Now starts a booking with a prospect's registration.
    /// </summary>
    public class BaseNavigationPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private string _title = "Home";
        /// <summary>
        /// Guid.Empty until an AgentId arrives; an AgentId whose text is not a Guid makes TryParse
        /// write Guid.Empty back over any earlier value.
        /// </summary>
        private Guid _agentId;
        private DelegateCommand _bookNowCommand;

        public BaseNavigationPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public DelegateCommand BookNowCommand => _bookNowCommand ?? (_bookNowCommand = new DelegateCommand(ExecuteBookNowCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("AgentId"))
                Guid.TryParse(parameters["AgentId"].ToString(), out _agentId);
        }

        private async void ExecuteBookNowCommand()
        {
            var navigationParameter = new NavigationParameters();
            // Added as a Guid value, so a booking started before any AgentId arrived passes
            // Guid.Empty.
            navigationParameter.Add("AgentId", _agentId);
            await _navigationService.NavigateAsync("ProspectRegistrationPage", navigationParameter);
        }
    }
}
