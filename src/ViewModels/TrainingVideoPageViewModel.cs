/*
 * Shows a training video for one agent: on arrival it reads an "AgentId" navigation parameter,
 * loads that agent into Agent, and the back command rebuilds the shell's home stack, passing the
 * same id on when an agent was loaded.
 */
using PrideRel.Models;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;

namespace PrideRel.ViewModels
{
    public class TrainingVideoPageViewModel : BindableBase, INavigationAware, INavigatedAware
    {
        private readonly IAgentRepository _agentRepository;
        private readonly INavigationService _navigationService;
        private DelegateCommand _backCommand;

        public Agent Agent { get; set; }

        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        public TrainingVideoPageViewModel(INavigationService navigationService,
                                          IAgentRepository agentRepository)
        {
            _navigationService = navigationService;
            _agentRepository = agentRepository;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // A missing or unparsable id leaves Agent as it was, and any exception from the
                // lookup is swallowed, so the page stays open without an agent.
                if (parameters.ContainsKey("AgentId"))
                {
                    if (Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                    {
                        Agent = await _agentRepository.GetAgentByAgentId(agentId);
                    };
                }
            }
            catch (Exception)
            {

            }
        }

        private async void ExecuteBackCommand()
        {
            var navigationParameter = new NavigationParameters();
            // Closes the video by going back to the home page in the shell, for the same agent
            // when one was loaded.
            if (Agent != null)
                navigationParameter.Add("AgentId", Agent.Id);
            // The absolute path replaces the navigation stack rather than pushing onto it.
            await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/BaseNavigationPage", navigationParameter);
        }
    }
}
