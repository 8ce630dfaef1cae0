/*
 * Turns the picked year and month into a commission request for the agent loaded on navigation,
 * then lets each derived page fetch and show its role's figures. OnNavigatedTo must have loaded
 * the agent before either command runs, since both read its agent code. The monthly and
 * year-to-date commands differ only in whether the month goes into the request; both go through
 * Show, which allows one request at a time, sets IsCommissioned from the outcome and turns
 * failures into alerts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// What the three commission pages share: the year and month picked, and the monthly and
    /// year-to-date commands that ask the back office for the signed-in agent's figures. Each
    /// role's page shows its own figures.
    /// </summary>
    public abstract class CommissionPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Not read in this class; protected so derived pages can reach it.
        /// </summary>
        protected readonly Logical _logical;
        private readonly IAgentRepository _agentRepository;
        private readonly IPageDialogService _pageDialogService;
        /// <summary>
        /// Null until OnNavigatedTo has fetched the agent; both commands dereference it for the
        /// agent code.
        /// </summary>
        private Agent _agent;
        private string _selectedYear;
        private string _month;
        private string _title;
        private bool _isBusy;
        private bool _isCommissioned;
        private decimal _lifeInflow;
        private decimal _lifeCommission;
        private decimal _totalOverride;
        private DelegateCommand _monthlyCommissionCommand;
        private DelegateCommand _ytdCommissionCommand;

        protected CommissionPageViewModel(Logical logical, IAgentRepository agentRepository, IPageDialogService pageDialogService)
        {
            _logical = logical;
            _agentRepository = agentRepository;
            _pageDialogService = pageDialogService;
        }

        /// <summary>This year and the four before it.</summary>
        public List<string> Year { get; } = Enumerable.Range(0, 5).Select(i => (DateTime.Now.Year - i).ToString(CultureInfo.InvariantCulture)).ToList();

        public string SelectedYear
        {
            get => _selectedYear;
            set => SetProperty(ref _selectedYear, value);
        }

        /// <summary>The month's name as the page's picker lists it.</summary>
        public string Month
        {
            get => _month;
            set => SetProperty(ref _month, value);
        }

        /// <summary>The period the figures shown are for.</summary>
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public bool IsCommissioned
        {
            get => _isCommissioned;
            set => SetProperty(ref _isCommissioned, value);
        }

        /// <summary>Figures every role's page shows.</summary>
        public decimal LifeInflow
        {
            get => _lifeInflow;
            set => SetProperty(ref _lifeInflow, value);
        }

        public decimal LifeCommission
        {
            get => _lifeCommission;
            set => SetProperty(ref _lifeCommission, value);
        }

        public decimal TotalOverride
        {
            get => _totalOverride;
            set => SetProperty(ref _totalOverride, value);
        }

        public DelegateCommand MonthlyCommissionCommand => _monthlyCommissionCommand ?? (_monthlyCommissionCommand = new DelegateCommand(ExecuteMonthlyCommissionCommand));

        public DelegateCommand YtdCommissionCommand => _ytdCommissionCommand ?? (_ytdCommissionCommand = new DelegateCommand(ExecuteYtdCommissionCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // An absent or unparseable id leaves any earlier agent in place; being async void, the
            // fetch can still be running when the page is first shown.
            if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                _agent = await _agentRepository.GetAgentByAgentId(agentId);
        }

        /// <summary>Asks the back office for the role's figures and shows them when there are some;
        /// gives back whether there were and the back office's message.</summary>
        protected abstract Task<(bool IsSuccessful, string Message)> ShowCommission(CommissionRequest request);

        private async void ExecuteMonthlyCommissionCommand()
        {
            // Only emptiness is checked; a year taken from the Year list parses as an integer.
            if (string.IsNullOrEmpty(SelectedYear) || string.IsNullOrEmpty(Month))
            {
                await _pageDialogService.DisplayAlertAsync("Commission", "Select a year and a month.", "Ok");
                return;
            }
            // The invariant culture's full English month names map to 1–12, so "March" gives 3;
            // any other text throws a FormatException here, before Show's handler is reached.
            var month = DateTime.ParseExact(Month, "MMMM", CultureInfo.InvariantCulture).Month;
            await Show(new CommissionRequest { AgentCode = _agent.AgentCode, Year = int.Parse(SelectedYear, CultureInfo.InvariantCulture), Month = month });
        }

        private async void ExecuteYtdCommissionCommand()
        {
            if (string.IsNullOrEmpty(SelectedYear))
            {
                await _pageDialogService.DisplayAlertAsync("Commission", "Select a year.", "Ok");
                return;
            }
            // Month is not set, which is the only thing telling this request apart from a monthly
            // one.
            await Show(new CommissionRequest { AgentCode = _agent.AgentCode, Year = int.Parse(SelectedYear, CultureInfo.InvariantCulture) });
        }

        private async Task Show(CommissionRequest request)
        {
            // A tap while a request is in flight is dropped, not queued.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // The derived page sets its figures itself; the message it returns becomes the
                // Title on success and the alert text on failure.
                var (isSuccessful, message) = await ShowCommission(request);
                IsCommissioned = isSuccessful;
                if (isSuccessful)
                    Title = message;
                else
                    await _pageDialogService.DisplayAlertAsync("Commission", message, "Ok");
            }
            catch (Exception ex)
            {
                // Reached when the derived request throws; IsCommissioned keeps whatever the
                // previous request left.
                await _pageDialogService.DisplayAlertAsync("Commission", ex.Message, "Ok");
            }
            finally
            {
                // In finally so the guard above is reopened whether the request succeeded, failed
                // or threw.
                IsBusy = false;
            }
        }
    }
}
