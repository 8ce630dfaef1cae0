/*
 * Extends LifeBookingPageViewModel for instant plans. OnNavigatedTo loads the prospect, plan and
 * agent through the base class, fills the display fields and works out the age. It then loads
 * branches, loads DSAs only for agents who are not external, and keeps the instant-plan quotes
 * whose age range holds the age at next birthday. PremiumList is built from _quotes in the same
 * order, and ChangePremiumCommand relies on that to map the picked text back to its quote. The
 * proceed override checks that a quote and a branch are chosen, then passes the chosen values to
 * OpenLifeProductSummary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Instant plan booking: lists the quoted premiums for the prospect's age at next birthday;
    /// the chosen one gives the frequency, sum assured, duration and total; Proceed opens the
    /// life product summary.
    /// </summary>
    public class InstantPlanBookingPageViewModel : LifeBookingPageViewModel
    {
        private string _title = "Instant Plan Booking";
        /// <summary>
        /// Matches _quotes item for item: entry i is the text of _quotes[i].
        /// </summary>
        private List<string> _premiumList = new List<string>();
        private string _premium;
        private string _paymentFrequency;
        private decimal _sumAssured;
        private int _policyDuration;
        private decimal _totalPremium;
        /// <summary>
        /// The policy start date defaults to today.
        /// </summary>
        private DateTime _policyStartDate = DateTime.Today;
        private int _age;
        private int _ageAtNextBirthday;
        private string _customerNumber;
        private string _agentName;
        private string _sbuName;
        private List<ResultSample> _branchList = new List<ResultSample>();
        private ResultSample _selectedBranch;
        private bool _isExternalAgent;
        private List<DSAUnderPSS> _myDSAs = new List<DSAUnderPSS>();
        private DSAUnderPSS _selectedDSA;
        /// <summary>
        /// Filtered quotes in the same order as PremiumList; they are not bound to the page.
        /// </summary>
        private List<InstantPlanQuoteReq> _quotes = new List<InstantPlanQuoteReq>();
        /// <summary>
        /// Null until a premium is picked; Proceed refuses to continue while it is null.
        /// </summary>
        private InstantPlanQuoteReq _selectedQuote;
        private DelegateCommand _changePremiumCommand;

        public InstantPlanBookingPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            Logical logical,
            IProspectRepository prospectRepository,
            IProductPlansRepository productPlanRepository,
            IAgentRepository agentRepository)
            : base(navigationService, pageDialogService, logical, prospectRepository, productPlanRepository, agentRepository)
        {
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public List<string> PremiumList
        {
            get { return _premiumList; }
            set { SetProperty(ref _premiumList, value); }
        }
        public string Premium
        {
            get { return _premium; }
            set { SetProperty(ref _premium, value); }
        }
        public string PaymentFrequency
        {
            get { return _paymentFrequency; }
            set { SetProperty(ref _paymentFrequency, value); }
        }
        public decimal SumAssured
        {
            get { return _sumAssured; }
            set { SetProperty(ref _sumAssured, value); }
        }
        public int PolicyDuration
        {
            get { return _policyDuration; }
            set { SetProperty(ref _policyDuration, value); }
        }
        public decimal TotalPremium
        {
            get { return _totalPremium; }
            set { SetProperty(ref _totalPremium, value); }
        }
        public DateTime PolicyStartDate
        {
            get { return _policyStartDate; }
            set { SetProperty(ref _policyStartDate, value); }
        }
        public int Age
        {
            get { return _age; }
            set { SetProperty(ref _age, value); }
        }
        public int AgeAtNextBirthday
        {
            get { return _ageAtNextBirthday; }
            set { SetProperty(ref _ageAtNextBirthday, value); }
        }
        public string CustomerNumber
        {
            get { return _customerNumber; }
            set { SetProperty(ref _customerNumber, value); }
        }
        public string AgentName
        {
            get { return _agentName; }
            set { SetProperty(ref _agentName, value); }
        }
        public string SbuName
        {
            get { return _sbuName; }
            set { SetProperty(ref _sbuName, value); }
        }
        public List<ResultSample> BranchList
        {
            get { return _branchList; }
            set { SetProperty(ref _branchList, value); }
        }
        public ResultSample SelectedBranch
        {
            get { return _selectedBranch; }
            set { SetProperty(ref _selectedBranch, value); }
        }
        /// <summary>An agent of the insurer's own staff picks one of the DSAs under it; an external agent does not.</summary>
        public bool IsExternalAgent
        {
            get { return _isExternalAgent; }
            set { SetProperty(ref _isExternalAgent, value); }
        }
        public List<DSAUnderPSS> MyDSAs
        {
            get { return _myDSAs; }
            set { SetProperty(ref _myDSAs, value); }
        }
        public DSAUnderPSS SelectedDSA
        {
            get { return _selectedDSA; }
            set { SetProperty(ref _selectedDSA, value); }
        }

        public DelegateCommand ChangePremiumCommand => _changePremiumCommand ?? (_changePremiumCommand = new DelegateCommand(ExecuteChangePremiumCommand));

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Coming back from the summary brings no parameters; the premium chosen stays.
            if (!parameters.ContainsKey("ProductPlanId")) return;
            // IsBusy is cleared after the try block, so it clears whether or not loading fails.
            IsBusy = true;
            try
            {
                await LoadProspectPlanAndAgent(parameters);

                CustomerNumber = SelectedProspect.CustomerNumber;
                AgentName = LoggedAgent.FirstName;
                // Null when the SBU list is null or no SBU matches the agent's SbuCode.
                SbuName = (await _logical.GetSBUDetails())?.FirstOrDefault(sbu => sbu.SbuCode == LoggedAgent.SbuCode)?.SbuName;
                IsExternalAgent = LoggedAgent.IsExternalAgent;
                // Age in completed years; the premium rates go by the age at the next birthday.
                var birthdate = SelectedProspect.Birthdate.Date;
                // The year difference is lowered by one if this year's birthday is still to come.
                // For example, someone born in June of year Y, on a day in March of Y+24, has a
                // difference of 24 but is 23, with AgeAtNextBirthday 24.
                var age = DateTime.Today.Year - birthdate.Year;
                if (birthdate > DateTime.Today.AddYears(-age)) age--;
                Age = age;
                AgeAtNextBirthday = age + 1;

                BranchList = (await _logical.GetBranches(2)).ReturnedObject;
                // External agents keep the empty DSA list, so SelectedDSA stays null and the DSA
                // is sent as null.
                if (!IsExternalAgent)
                    MyDSAs = await _logical.GetDSAsUnderPss(LoggedAgent.AgentCode);

                // A null quote list from the service becomes empty. Both age bounds are inclusive:
                // a quote for 18 to 60 is kept at AgeAtNextBirthday 60 and dropped at 61.
                _quotes = (await _logical.GetAllInstantPlanQuotes() ?? new List<InstantPlanQuoteReq>())
                    .Where(q => q.MinAge <= AgeAtNextBirthday && AgeAtNextBirthday <= q.MaxAge).ToList();
                // For example, in an en-US culture, Premium 1500, frequency Monthly and SumAssured
                // 500000 read "1,500.00 Monthly (Sum Assured 500,000)".
                PremiumList = _quotes.Select(q => $"{q.Premium:N2} {q.PaymentFrequency} (Sum Assured {q.SumAssured:N0})").ToList();
                // The alert is shown, but the page stays with an empty premium list.
                if (_quotes.Count == 0)
                    await _pageDialogService.DisplayAlertAsync("Oooops!", "No instant plan premium is available for this customer's age", "Ok");
            }
            catch (Exception)
            {
            }
            // Runs after the catch, which swallows any loading error without a message.
            IsBusy = false;
        }

        void ExecuteChangePremiumCommand()
        {
            // IndexOf returns the first equal text, so two quotes with identical text both map to
            // the first one. A null or unknown Premium gives -1 and changes nothing.
            var index = PremiumList.IndexOf(Premium);
            if (index < 0) return;
            _selectedQuote = _quotes[index];
            PaymentFrequency = _selectedQuote.PaymentFrequency;
            SumAssured = _selectedQuote.SumAssured;
            PolicyDuration = _selectedQuote.PolicyDuration;
            // The total uses AnnualPremium, not Premium. For example, an annual premium of 18,000
            // over a 5-year duration gives 90,000.
            TotalPremium = _selectedQuote.AnnualPremium * PolicyDuration;
        }

        /// <summary>
        /// Replaces the base proceed step. The check runs before IsBusy is set, so its return needs
        /// no cleanup.
        /// </summary>
        protected override async void ExecuteProceedCommand()
        {
            if (_selectedQuote == null || SelectedBranch == null)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Please select a premium and a branch", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // Premium and AnnualPremium come straight from the chosen quote. The branch is
                // sent by name, and the DSA by name or as null.
                await OpenLifeProductSummary(new AimsLifeBookingDto
                {
                    PaymentFrequency = PaymentFrequency,
                    Premium = _selectedQuote.Premium,
                    AnnualPremium = _selectedQuote.AnnualPremium,
                    LifeCover = SumAssured,
                    TotalPremium = TotalPremium,
                    PolicyDuration = PolicyDuration,
                    PolicyStartDate = PolicyStartDate,
                    Branch = SelectedBranch.Name,
                    DSA = SelectedDSA?.Name
                });
            }
            catch (Exception)
            {
            }
            // Runs after the catch, which swallows any error from opening the summary without a
            // message.
            IsBusy = false;
        }
    }
}
