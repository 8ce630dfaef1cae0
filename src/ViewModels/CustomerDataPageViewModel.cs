/*
 * Looks up one customer by number, lets the agent pick a result with a row switch, and links the
 * picked customer number to the prospect that navigation loaded. Navigation must supply ProspectId
 * for booking to do anything, and AgentId so the product log can be opened afterwards. Booking
 * writes in a fixed order: the prospect update at the back office must succeed first, then the
 * customer record gets the prospect's contact details, and only then is the local prospect stored
 * with its new customer number.
 */
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Backs the customer search of the product log: finds a customer by number and links the
    /// chosen customer number to the prospect.
    /// </summary>
    public class CustomerDataPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IAgentRepository _agentRepository;
        private readonly IProspectRepository _prospectRepository;
        private readonly Logical _logical;
        private bool _isBusy;
        private string _searchText;
        /// <summary>
        /// Starts empty and is only cleared and refilled here, never replaced, so the page's
        /// binding keeps the same collection.
        /// </summary>
        private ObservableCollection<CustomerDetails> _customerSearchResponses = new ObservableCollection<CustomerDetails>();
        private DelegateCommand<string> _searchBarTextChangeCommand;
        private DelegateCommand<string> _selectedCustomerCommand;
        private DelegateCommand _bookCustomerCommand;

        public CustomerDataPageViewModel(INavigationService navigationService,
                                         IPageDialogService pageDialogService,
                                         IAgentRepository agentRepository,
                                         IProspectRepository prospectRepository,
                                         Logical logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _agentRepository = agentRepository;
            _prospectRepository = prospectRepository;
            _logical = logical;
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public ObservableCollection<CustomerDetails> CustomerSearchResponses
        {
            get => _customerSearchResponses;
            set => SetProperty(ref _customerSearchResponses, value);
        }

        public Agent LoggedAgent { get; set; }

        public Prospect SelectedProspect { get; set; }

        public DelegateCommand<string> SearchBarTextChangeCommand => _searchBarTextChangeCommand ?? (_searchBarTextChangeCommand = new DelegateCommand<string>(ExecuteSearchBarTextChangeCommand));
        public DelegateCommand<string> SelectedCustomerCommand => _selectedCustomerCommand ?? (_selectedCustomerCommand = new DelegateCommand<string>(ExecuteSelectedCustomerCommand));
        public DelegateCommand BookCustomerCommand => _bookCustomerCommand ?? (_bookCustomerCommand = new DelegateCommand(ExecuteBookCustomerCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Any failure while loading is swallowed, which can leave SelectedProspect null; booking
        /// then returns without a message.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Each id is handled on its own, so a good ProspectId still loads when AgentId is
                // missing or malformed.
                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out Guid agentId))
                {
                    LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
                }
                if (parameters.ContainsKey("ProspectId") && Guid.TryParse(parameters["ProspectId"].ToString(), out Guid prospectId))
                {
                    SelectedProspect = await _prospectRepository.GetById(prospectId);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each run looks up one complete customer number, so it yields at most one row.
        /// </summary>
        private async void ExecuteSearchBarTextChangeCommand(string customerNumber)
        {
            // Blank input and calls made while a lookup runs are ignored, so fast typing cannot
            // start overlapping lookups.
            if (string.IsNullOrWhiteSpace(customerNumber) || IsBusy)
                return;
            IsBusy = true;
            try
            {
                // Trimmed so stray spaces from the search bar don't make an otherwise valid number
                // miss.
                var customer = await _logical.GetCustomerDetailsByCustomerNumber(customerNumber.Trim());
                // Cleared even when nothing is found, so the list only ever shows the latest
                // lookup's result.
                CustomerSearchResponses.Clear();
                if (customer.IsSuccessful && customer.Result != null)
                    CustomerSearchResponses.Add(customer.Result);
                else
                    await _pageDialogService.DisplayAlertAsync("Customer search", customer.Message ?? $"No customer has the number {customerNumber}.", "Ok");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops", ex.Message, "Ok");
            }
            finally
            {
                // Cleared in finally, so a failed lookup never blocks the next one.
                IsBusy = false;
            }
        }

        /// <summary>A row's switch: the customer switched on is the one chosen, the others are switched off.</summary>
        private void ExecuteSelectedCustomerCommand(string customerNumber)
        {
            var chosen = CustomerSearchResponses.FirstOrDefault(c => c.CustomerNumber == customerNumber);
            // Switching a row off needs no work, so the list may end with no row on; booking then
            // asks for a choice.
            if (chosen == null || !chosen.IsToggled)
                return;
            // Keeps at most one row switched on, so booking's FirstOrDefault picks the only chosen
            // customer.
            foreach (var customer in CustomerSearchResponses.Where(c => c != chosen))
                customer.IsToggled = false;
        }

        /// <summary>Links the chosen customer number to the prospect, at the back office and locally, then shows the product log.</summary>
        private async void ExecuteBookCustomerCommand()
        {
            // Checked before the prospect and busy guards, so the prompt appears even while a call
            // runs.
            var customer = CustomerSearchResponses.FirstOrDefault(c => c.IsToggled);
            if (customer == null)
            {
                await _pageDialogService.DisplayAlertAsync("Customer search", "Please choose a customer.", "Ok");
                return;
            }
            // No alert here: a prospect that never loaded or a call in flight just ends the tap.
            if (SelectedProspect == null || IsBusy)
                return;
            IsBusy = true;
            try
            {
                // Sends the local prospect's details back unchanged except for the chosen customer
                // number.
                var updated = await _logical.UpdateProspectDetails(new ProspectToUpdate
                {
                    Title = SelectedProspect.TitleId,
                    FirstName = SelectedProspect.FirstName,
                    MiddleName = SelectedProspect.MiddleName,
                    LastName = SelectedProspect.LastName,
                    Gender = SelectedProspect.Gender,
                    DateOfBirth = SelectedProspect.Birthdate,
                    PhoneNumber = SelectedProspect.MobileNumber,
                    EmailAddress = SelectedProspect.Email,
                    CustomerAddress = SelectedProspect.Address,
                    CustomerNumber = customer.CustomerNumber,
                    CreatedBy = SelectedProspect.CreatedBy
                });
                // Stopping here leaves both the customer record and the local prospect untouched.
                if (!updated)
                {
                    await _pageDialogService.DisplayAlertAsync("Oooops", "The customer could not be linked to the prospect. Please try again later.", "Ok");
                    return;
                }
                // The customer record takes the prospect's contact details.
                await _logical.UpdateCustomerInformationWithAimsRecord(new AimsCustomerUpdateModel
                {
                    CustomerNumber = customer.CustomerNumber,
                    EmailAddress = SelectedProspect.Email,
                    PhoneNumber = SelectedProspect.MobileNumber,
                    Address = SelectedProspect.Address
                });
                // Set locally only after the back-office prospect update succeeded and the
                // customer record call returned without throwing.
                SelectedProspect.CustomerNumber = customer.CustomerNumber;
                // Persisted before navigating, so the stored prospect already holds the customer
                // number when the next page opens.
                await _prospectRepository.UpdateAsync(SelectedProspect);

                var navigationParameter = new NavigationParameters();
                navigationParameter.Add("ProspectId", SelectedProspect.Id);
                navigationParameter.Add("AgentId", LoggedAgent.Id);
                await _navigationService.NavigateAsync("ProspectViewDetails", navigationParameter);
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops", ex.Message, "Ok");
            }
            finally
            {
                // Reset in finally, including after the early return when linking fails.
                IsBusy = false;
            }
        }
    }
}
