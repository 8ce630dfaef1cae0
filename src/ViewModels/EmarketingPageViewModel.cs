/*
 * On navigation it loads the prospect and agent, shows the prospect's picture and name with a
 * count of marketing mails already logged, and gathers every policy type the back office offers.
 * Sending mails the chosen type's material to the prospect's address and, only when the back
 * office reports success, logs the send locally and reloads the log so the count updates. Without
 * a loaded prospect the page stays blank and Send does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
    /// Mails a prospect the marketing material of a policy type and keeps a local log of what was
    /// sent; opened with ProspectId and AgentId.
    /// </summary>
    public class EmarketingPageViewModel : BindableBase, INavigationAware
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private readonly IProspectRepository _prospectRepository;
        private readonly IAgentRepository _agentRepository;
        private readonly IEmarketingStatusRepository _emarketingStatusRepository;
        private Prospect _prospect;
        private Agent _agent;
        private byte[] _profilePicture;
        private int _gender;
        private string _fullName;
        private int _numberMessage;
        private List<string> _myPolicyType;
        private string _selectedPolicyType;
        /// <summary>
        /// The prospect's logged sends; NumberMessage mirrors its count.
        /// </summary>
        private List<EmarketingStatus> _status;
        private bool _isBusy;
        private DelegateCommand _sendMailCommand;

        public EmarketingPageViewModel(IPageDialogService pageDialogService, Logical logical, IProspectRepository prospectRepository,
            IAgentRepository agentRepository, IEmarketingStatusRepository emarketingStatusRepository)
        {
            _pageDialogService = pageDialogService;
            _logical = logical;
            _prospectRepository = prospectRepository;
            _agentRepository = agentRepository;
            _emarketingStatusRepository = emarketingStatusRepository;
        }

        public byte[] ProfilePicture
        {
            get => _profilePicture;
            set => SetProperty(ref _profilePicture, value);
        }

        public int Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        public string FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value);
        }

        public int NumberMessage
        {
            get => _numberMessage;
            set => SetProperty(ref _numberMessage, value);
        }

        public List<string> MyPolicyType
        {
            get => _myPolicyType;
            set => SetProperty(ref _myPolicyType, value);
        }

        public string SelectedPolicyType
        {
            get => _selectedPolicyType;
            set => SetProperty(ref _selectedPolicyType, value);
        }

        public List<EmarketingStatus> Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand SendMailCommand => _sendMailCommand ?? (_sendMailCommand = new DelegateCommand(ExecuteSendMailCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                // Each id is handled on its own; a missing agent only leaves the agent name out of
                // the mail.
                if (parameters.ContainsKey("ProspectId") && Guid.TryParse(parameters["ProspectId"].ToString(), out var prospectId))
                    _prospect = await _prospectRepository.GetById(prospectId);
                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                    _agent = await _agentRepository.GetAgentByAgentId(agentId);
                // Returning inside try still runs finally, so IsBusy is cleared; the policy types
                // are then never loaded.
                if (_prospect == null)
                    return;

                ProfilePicture = _prospect.ProfilePicture;
                Gender = _prospect.Gender;
                FullName = _prospect.FullName;
                // Needs _prospect, which the check above guarantees.
                await LoadStatus();

                // Every policy type of every policy class the back office lists.
                var policyTypes = new List<string>();
                // One call for the classes, then one more per class, made one after another, so
                // load time grows with the number of classes.
                var policyClasses = await _logical.GetPolicyClass();
                // A null answer at either level is treated as empty instead of throwing.
                foreach (var policyClass in policyClasses?.ReturnedObject ?? new List<ResultSample>())
                {
                    var types = await _logical.GetPolicyTypes(policyClass.Id);
                    // Names are appended in class order; a type listed under two classes appears
                    // twice.
                    policyTypes.AddRange((types?.ReturnedObject ?? new List<ResultSample>()).Select(t => t.Name));
                }
                // Assigned once after the loop so the picker updates a single time; an exception
                // part way through leaves it unset.
                MyPolicyType = policyTypes;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("E-Marketing", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ExecuteSendMailCommand()
        {
            // No prospect means no address to mail, so the tap is ignored without an alert.
            if (_prospect == null)
                return;
            if (string.IsNullOrEmpty(SelectedPolicyType))
            {
                await _pageDialogService.DisplayAlertAsync("E-Marketing", "Please select a product type.", "Ok");
                return;
            }
            // Set only after both checks pass, so an early return never leaves the page busy.
            IsBusy = true;
            try
            {
                // AgentName is null when no agent was loaded; the mail is still sent.
                var sent = await _logical.SendEMarketingMail(new EmarketingRequest
                {
                    CustomerName = _prospect.FullName,
                    EmailAddress = _prospect.Email,
                    PolicyType = SelectedPolicyType,
                    AgentName = _agent?.FirstName
                });
                // A failed send is not logged, so the count only reflects mails the back office
                // accepted.
                if (!sent)
                {
                    await _pageDialogService.DisplayAlertAsync("E-Marketing", "The mail could not be sent. Please try again.", "Ok");
                    return;
                }
                // Each send gets a new log entry, so mailing the same type twice counts twice.
                await _emarketingStatusRepository.SaveAsync(new EmarketingStatus
                {
                    Id = Guid.NewGuid(),
                    ProspectId = _prospect.Id,
                    Product = SelectedPolicyType,
                    Date = DateTime.Now
                });
                // Reloaded from the repository rather than appended, so Status and NumberMessage
                // match what was saved.
                await LoadStatus();
                await _pageDialogService.DisplayAlertAsync("E-Marketing", $"The {SelectedPolicyType} mail has been sent to {_prospect.Email}.", "Ok");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("E-Marketing", ex.Message, "Ok");
            }
            finally
            {
                // Cleared in finally, including after the early return on a failed send.
                IsBusy = false;
            }
        }

        private async Task LoadStatus()
        {
            // Reads by the current prospect's id; callers must have loaded _prospect first.
            Status = await _emarketingStatusRepository.GetByProspectId(_prospect.Id);
            NumberMessage = Status.Count;
        }
    }
}
