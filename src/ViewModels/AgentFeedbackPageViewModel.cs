/*
 * Collects an agent's support comment and sends it through Logical in two steps: first as a
 * feedback mail carrying the agent's name, code, email and phone, then as a stored record of the
 * code and comment. OnNavigatedTo fills the agent fields only when a parsable AgentId resolves to
 * an agent; otherwise they stay null and the comment goes out without them. ProceedCommand refuses
 * to start while a send is running, rejects a blank comment and reports the outcome in an alert.
 */
using System;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// App support: the agent's comment is mailed to support and logged as a complaint. Opened with
    /// an AgentId it starts with the agent's details; from the login page it starts empty.
    /// </summary>
    public class AgentFeedbackPageViewModel : BindableBase, INavigationAware
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly IAgentRepository _agentRepository;
        private readonly Logical _logical;
        private string _agentFullName;
        private string _agentCode;
        private string _agentEmailAddress;
        private string _agentPhoneNumber;
        private string _comment;
        private bool _isBusy;
        private DelegateCommand _proceedCommand;

        public AgentFeedbackPageViewModel(IPageDialogService pageDialogService, IAgentRepository agentRepository, Logical logical)
        {
            _pageDialogService = pageDialogService;
            _agentRepository = agentRepository;
            _logical = logical;
        }

        public string AgentFullName
        {
            get => _agentFullName;
            set => SetProperty(ref _agentFullName, value);
        }

        public string AgentCode
        {
            get => _agentCode;
            set => SetProperty(ref _agentCode, value);
        }

        public string AgentEmailAddress
        {
            get => _agentEmailAddress;
            set => SetProperty(ref _agentEmailAddress, value);
        }

        public string AgentPhoneNumber
        {
            get => _agentPhoneNumber;
            set => SetProperty(ref _agentPhoneNumber, value);
        }

        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A missing key and a value that does not parse as a Guid both end the method here, so
            // the agent fields keep what they held, which is null on a fresh view model.
            if (!parameters.ContainsKey("AgentId") || !Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                return;
            var agent = await _agentRepository.GetAgentByAgentId(agentId);
            // An unknown id leaves the fields empty rather than failing, and feedback can still be
            // sent without agent details.
            if (agent == null)
                return;
            AgentFullName = agent.FullName;
            AgentCode = agent.AgentCode;
            AgentEmailAddress = agent.EmailAddress;
            AgentPhoneNumber = agent.ContactNumber;
        }

        private async void ExecuteProceedCommand()
        {
            // A second tap while a send is running returns at once, so one comment is not mailed
            // twice.
            if (IsBusy)
                return;
            // Whitespace-only text counts as empty: a comment of only spaces gets the alert and
            // nothing is sent.
            if (string.IsNullOrWhiteSpace(Comment))
            {
                await _pageDialogService.DisplayAlertAsync("App Support", "Please add a comment.", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                var sent = await _logical.SendFeedbackMail(new FeedbackRequest
                {
                    AgentFullName = AgentFullName,
                    AgentCode = AgentCode,
                    AgentEmailAddress = AgentEmailAddress,
                    AgentPhoneNumber = AgentPhoneNumber,
                    Comment = Comment
                });
                // The record is written whatever the mail result, so a failed mail is still
                // logged; if this call throws, the outcome alert below is skipped and the
                // exception message is shown instead.
                await _logical.InsertFeedbackDetails(new PrideRelProcessEfficiency { AgentCode = AgentCode, Comment = Comment });
                // The comment is cleared only after a successful mail, so after a failure the
                // agent can retry the same text.
                if (sent)
                    Comment = string.Empty;
                await _pageDialogService.DisplayAlertAsync("App Support", sent ? "Thank you, your feedback has been sent." : "Your feedback could not be sent.", "Ok");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("App Support", ex.Message, "Ok");
            }
            finally
            {
                // Runs on every path, including a caught exception, so the command works again
                // afterwards.
                IsBusy = false;
            }
        }
    }
}
