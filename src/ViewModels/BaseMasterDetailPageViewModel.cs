/*
 * Holds the signed-in agent, loaded from the AgentId parameter, and uses it in every menu command.
 * Open navigates to the named page under the shell prefix and passes the agent's id along.
 * Commission picks a page from the agent's role flags. Log out deletes the stored auth token
 * through Logical, then clears the logged-in setting and resets navigation to the login page.
 * Every command reads _agent, so arrival with a valid AgentId has to happen before any menu item
 * is used.
 */
using System;
using PrideRel.Core.Utils;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The agent's menu: each item opens its page in the shell for the signed-in agent; Log out
    /// forgets the agent's auth token and goes back to the login page.
    /// </summary>
    public class BaseMasterDetailPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// An absolute path: each page opens as the detail of a newly built master-detail shell
        /// inside MyNavigationPage, instead of being pushed onto the current stack.
        /// </summary>
        private const string Shell = "PrideRel:///BaseMasterDetailPage/MyNavigationPage/";
        private readonly INavigationService _navigationService;
        private readonly IAgentRepository _agentRepository;
        private readonly Logical _logical;
        private Agent _agent;
        private DelegateCommand _homeCommand;
        private DelegateCommand _myProfileCommand;
        private DelegateCommand _prospectListCommand;
        private DelegateCommand _commissionCommand;
        private DelegateCommand _generalLogCommand;
        private DelegateCommand _dashboardCommand;
        private DelegateCommand _appSupportCommand;
        private DelegateCommand _trainingVideoCommand;
        private DelegateCommand _productVideoCommand;
        private DelegateCommand _eformCommand;
        private DelegateCommand _paperFnaCommand;
        private DelegateCommand _logOutCommand;

        public BaseMasterDetailPageViewModel(INavigationService navigationService, IAgentRepository agentRepository, Logical logical)
        {
            _navigationService = navigationService;
            _agentRepository = agentRepository;
            _logical = logical;
        }

        public DelegateCommand HomeCommand => _homeCommand ?? (_homeCommand = new DelegateCommand(() => Open("BaseNavigationPage")));

        public DelegateCommand MyProfileCommand => _myProfileCommand ?? (_myProfileCommand = new DelegateCommand(() => Open("MyProfilePage")));

        public DelegateCommand ProspectListCommand => _prospectListCommand ?? (_prospectListCommand = new DelegateCommand(() => Open("ProspectListPage")));

        public DelegateCommand CommissionCommand => _commissionCommand ?? (_commissionCommand = new DelegateCommand(ExecuteCommissionCommand));

        public DelegateCommand GeneralLogCommand => _generalLogCommand ?? (_generalLogCommand = new DelegateCommand(() => Open("GeneralLogPage")));

        /// <summary>There is no dashboard page: the dashboard is the home page.</summary>
        public DelegateCommand DashboardCommand => _dashboardCommand ?? (_dashboardCommand = new DelegateCommand(() => Open("BaseNavigationPage")));

        public DelegateCommand AppSupportCommand => _appSupportCommand ?? (_appSupportCommand = new DelegateCommand(() => Open("AgentFeedbackPage")));

        public DelegateCommand TrainingVideoCommand => _trainingVideoCommand ?? (_trainingVideoCommand = new DelegateCommand(() => Open("TrainingVideoPage")));

        public DelegateCommand ProductVideoCommand => _productVideoCommand ?? (_productVideoCommand = new DelegateCommand(() => Open("ProductVideoPage")));

        public DelegateCommand EformCommand => _eformCommand ?? (_eformCommand = new DelegateCommand(() => Open("EFormsPageNew")));

        public DelegateCommand PaperFnaCommand => _paperFnaCommand ?? (_paperFnaCommand = new DelegateCommand(() => Open("PaperFnaPage")));

        public DelegateCommand LogOutCommand => _logOutCommand ?? (_logOutCommand = new DelegateCommand(ExecuteLogOutCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A missing or unparsable id keeps any agent that was loaded earlier.
            if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
            {
                _agent = await _agentRepository.GetAgentByAgentId(agentId);
            }
        }

        /// <summary>
        /// async void, so a command returns without waiting for the page to finish opening.
        /// </summary>
        private async void Open(string page)
        {
            var navigationParameter = new NavigationParameters();
            // Each page opened from the menu receives the agent's id under AgentId, the same key
            // the pages here read in OnNavigatedTo.
            navigationParameter.Add("AgentId", _agent.Id);
            await _navigationService.NavigateAsync(Shell + page, navigationParameter);
        }

        /// <summary>Each role has its own commission page: advisor, team manager, else PSS.</summary>
        private void ExecuteCommissionCommand()
        {
            // Advisor is checked first, so an agent flagged as both advisor and team manager gets
            // the advisor page; an agent with neither flag gets the PSS page.
            if (_agent.IsAdvisor)
                Open("AdvisorCommissionPage");
            else if (_agent.IsTeamManager)
                Open("TeamManagerCommissionPage");
            else
                Open("PssCommissionPage");
        }

        private async void ExecuteLogOutCommand()
        {
            // The token is deleted before the local flag is cleared and navigation is reset; if
            // the delete throws, neither later step runs and the device still counts as logged in.
            await _logical.DeleteAgentAuthTokenIntoDB(new AgentAuth { AgentCode = _agent.AgentCode, AuthToken = _agent.AgentAuthToken });
            AppSettings.IsLoggedIn = false;
            // A path starting with a slash resets navigation, so the back button cannot return
            // into the shell.
            await _navigationService.NavigateAsync("/NavigationPage/LoginPage");
        }
    }
}
