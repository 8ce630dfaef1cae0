/*
 * Runs on the first page: prepares local storage, then opens either the login page or the welcome
 * page for the last stored agent.
 */
using System.Linq;
using PrideRel.Core.Utils;
using PrideRel.Services.Contracts;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The first page: creates the local tables, then sends the user on to where the saved
    /// sign-in state leads.
    /// </summary>
    public class LoadingPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IRepositoryManager _repositoryManager;
        private readonly IAgentRepository _agentRepository;

        public LoadingPageViewModel(INavigationService navigationService, IRepositoryManager repositoryManager, IAgentRepository agentRepository)
        {
            _navigationService = navigationService;
            _repositoryManager = repositoryManager;
            _agentRepository = agentRepository;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The tables must exist before the agent lookup below reads them.
            await _repositoryManager.Initialize();
            // With the signed-in flag off, no lookup happens. With it on, the last agent that
            // GetAgents returns is used, and an empty list gives null and so the login page.
            var agent = AppSettings.IsLoggedIn ? (await _agentRepository.GetAgents()).LastOrDefault() : null;
            if (agent == null)
            {
                // The path is absolute, so the loading page leaves the stack.
                await _navigationService.NavigateAsync("/NavigationPage/LoginPage");
            }
            else
            {
                await _navigationService.NavigateAsync("/NavigationPage/AgentWelcomePage", new NavigationParameters { { "AgentId", agent.Id } });
            }
        }
    }
}
