/*
 * Loads a prospect, an agent and the branch list on arrival, turns the chosen branch into a
 * referral link, and mails that link to the prospect. Branches holds only names for the picker,
 * while _branchList keeps the full records so SelectBranchCommand can map the chosen name back to
 * its id. A link has to be built before SendLinkCommand will mail it, and each new choice rebuilds
 * it. Every service call runs with IsBusy set, and any exception is shown in an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Builds the agent's referral link for a branch and mails it to the prospect; opened from the
    /// product log with ProspectId and AgentId.
    /// </summary>
    public class AgentReferralLinkViewModel : BindableBase, INavigationAware
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private readonly IProspectRepository _prospectRepository;
        private readonly IAgentRepository _agentRepository;
        private Prospect _prospect;
        private Agent _agent;
        /// <summary>
        /// Starts as an empty list, so a branch lookup made before loading finishes finds nothing
        /// instead of failing.
        /// </summary>
        private List<ResultSample> _branchList = new List<ResultSample>();
        private List<string> _branches;
        private string _selectedBranch;
        private string _urlLink;
        private bool _isBusy;
        private DelegateCommand _selectBranchCommand;
        private DelegateCommand _sendLinkCommand;

        public AgentReferralLinkViewModel(IPageDialogService pageDialogService, Logical logical, IProspectRepository prospectRepository, IAgentRepository agentRepository)
        {
            _pageDialogService = pageDialogService;
            _logical = logical;
            _prospectRepository = prospectRepository;
            _agentRepository = agentRepository;
        }

        public List<string> Branches
        {
            get => _branches;
            set => SetProperty(ref _branches, value);
        }

        public string SelectedBranch
        {
            get => _selectedBranch;
            set => SetProperty(ref _selectedBranch, value);
        }

        public string UrlLink
        {
            get => _urlLink;
            set => SetProperty(ref _urlLink, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand SelectBranchCommand => _selectBranchCommand ?? (_selectBranchCommand = new DelegateCommand(ExecuteSelectBranchCommand));

        public DelegateCommand SendLinkCommand => _sendLinkCommand ?? (_sendLinkCommand = new DelegateCommand(ExecuteSendLinkCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                // Each id is optional: a missing or unparsable value leaves the matching field
                // null, which later stops link building or sending.
                if (parameters.ContainsKey("ProspectId") && Guid.TryParse(parameters["ProspectId"].ToString(), out var prospectId))
                    _prospect = await _prospectRepository.GetById(prospectId);
                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                    _agent = await _agentRepository.GetAgentByAgentId(agentId);

                // General-business branches (type 1).
                var branches = await _logical.GetBranches(1);
                // A null response becomes an empty list, so the picker shows no branches rather
                // than throwing.
                _branchList = branches?.ReturnedObject ?? new List<ResultSample>();
                Branches = _branchList.Select(b => b.Name).ToList();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Referral Link", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The link is the back office's referral base address followed by the encrypted agent
        /// code and branch id, so a purchase through it is credited to this agent and branch.
        /// </summary>
        private async void ExecuteSelectBranchCommand()
        {
            // Matching is by display name, so with duplicate names the first record wins; a name
            // not in the list, or no loaded agent, stops here without a message.
            var branch = _branchList.FirstOrDefault(b => b.Name == SelectedBranch);
            if (branch == null || _agent == null)
                return;
            IsBusy = true;
            try
            {
                // Cleared first, so a failed rebuild never leaves the link of a previously chosen
                // branch on screen or available to send.
                UrlLink = null;
                var baseUrl = await _logical.GetReferralLinkBaseUrl();
                // The plain value joins agent code and branch id with a hyphen, for example code
                // A12 and branch 7 give "A12-7", and only that joined text is encrypted.
                var encrypted = await _logical.GetEncryptValue($"{_agent.AgentCode}-{branch.Id}");
                // A missing base address or encrypted value gives an alert and no link; the
                // null-conditional checks also cover a null response object.
                if (string.IsNullOrEmpty(baseUrl?.BaseUrl) || string.IsNullOrEmpty(encrypted?.EncryptedValue))
                {
                    await _pageDialogService.DisplayAlertAsync("Referral Link", "The referral link could not be generated. Please try again.", "Ok");
                    return;
                }
                // The encrypted text is appended directly to the base address, with no separator
                // added between them.
                UrlLink = baseUrl.BaseUrl + encrypted.EncryptedValue;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Referral Link", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ExecuteSendLinkCommand()
        {
            // UrlLink is set only by a successful branch selection, so this also catches a
            // selection that failed or never happened.
            if (string.IsNullOrEmpty(UrlLink))
            {
                await _pageDialogService.DisplayAlertAsync("Referral Link", "Please select a branch to generate the referral link.", "Ok");
                return;
            }
            // Without a prospect there is no recipient, so nothing is sent and no message is
            // shown.
            if (_prospect == null)
                return;
            IsBusy = true;
            try
            {
                var sent = await _logical.SendReferralLinkMail(new ReferralLinkRequest
                {
                    CustomerName = _prospect.FullName,
                    EmailAddress = _prospect.Email,
                    AgentName = _agent.FirstName,
                    ReferralLink = UrlLink
                });
                // On success the alert names the address the mail went to, taken from the prospect
                // record.
                await _pageDialogService.DisplayAlertAsync("Referral Link",
                    sent ? $"The referral link has been sent to {_prospect.Email}." : "The referral link could not be sent. Please try again.", "Ok");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Referral Link", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
