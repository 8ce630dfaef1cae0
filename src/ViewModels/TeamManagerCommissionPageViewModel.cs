/*
 * Fetches a team manager's commission report through Logical and exposes each figure as a bindable
 * property for its page. Advisor and senior advisor head counts, split into active and inactive,
 * arrive as decimals and are shown as given; nothing here sums them or checks them against each
 * other. Individual and group life figures are kept in separate properties. The combined life
 * inflow, life commission and total override go into properties inherited from
 * CommissionPageViewModel, and the combined life bonus stays here.
 */
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The figures of TeamManagerCommissionPage, for a month or the year to date.
    /// </summary>
    public class TeamManagerCommissionPageViewModel : CommissionPageViewModel
    {
        private string _username;
        /// <summary>
        /// The head counts are decimals to match the reply, and nothing here rounds them to whole
        /// numbers.
        /// </summary>
        private decimal _numberOfSeniorAdvisors;
        private decimal _numberOfAdvisors;
        private decimal _activeSeniorAdvisors;
        private decimal _inactiveSeniorAdvisors;
        private decimal _activeAdvisors;
        private decimal _inactiveAdvisors;
        private decimal _individualLifeInflow;
        private decimal _individualLifeCommission;
        private decimal _individualLifeBonus;
        private decimal _groupLifeInflow;
        private decimal _groupLifeCommission;
        private decimal _groupLifeBonus;
        /// <summary>
        /// Only the combined life bonus is held here. LifeInflow and LifeCommission, the figures it
        /// is shown with, are inherited.
        /// </summary>
        private decimal _lifeBonus;

        /// <summary>
        /// All dependencies go straight to the base class, which owns the _logical field used
        /// below.
        /// </summary>
        public TeamManagerCommissionPageViewModel(Logical logical, IAgentRepository agentRepository, IPageDialogService pageDialogService)
            : base(logical, agentRepository, pageDialogService)
        {
        }

        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        public decimal NumberOfSeniorAdvisors
        {
            get => _numberOfSeniorAdvisors;
            set => SetProperty(ref _numberOfSeniorAdvisors, value);
        }

        public decimal NumberOfAdvisors
        {
            get => _numberOfAdvisors;
            set => SetProperty(ref _numberOfAdvisors, value);
        }

        public decimal ActiveSeniorAdvisors
        {
            get => _activeSeniorAdvisors;
            set => SetProperty(ref _activeSeniorAdvisors, value);
        }

        public decimal InactiveSeniorAdvisors
        {
            get => _inactiveSeniorAdvisors;
            set => SetProperty(ref _inactiveSeniorAdvisors, value);
        }

        public decimal ActiveAdvisors
        {
            get => _activeAdvisors;
            set => SetProperty(ref _activeAdvisors, value);
        }

        public decimal InactiveAdvisors
        {
            get => _inactiveAdvisors;
            set => SetProperty(ref _inactiveAdvisors, value);
        }

        public decimal IndividualLifeInflow
        {
            get => _individualLifeInflow;
            set => SetProperty(ref _individualLifeInflow, value);
        }

        public decimal IndividualLifeCommission
        {
            get => _individualLifeCommission;
            set => SetProperty(ref _individualLifeCommission, value);
        }

        public decimal IndividualLifeBonus
        {
            get => _individualLifeBonus;
            set => SetProperty(ref _individualLifeBonus, value);
        }

        public decimal GroupLifeInflow
        {
            get => _groupLifeInflow;
            set => SetProperty(ref _groupLifeInflow, value);
        }

        public decimal GroupLifeCommission
        {
            get => _groupLifeCommission;
            set => SetProperty(ref _groupLifeCommission, value);
        }

        public decimal GroupLifeBonus
        {
            get => _groupLifeBonus;
            set => SetProperty(ref _groupLifeBonus, value);
        }

        public decimal LifeBonus
        {
            get => _lifeBonus;
            set => SetProperty(ref _lifeBonus, value);
        }

        protected override async Task<(bool IsSuccessful, string Message)> ShowCommission(CommissionRequest request)
        {
            var commission = await _logical.GetTeamManagerCommission(request);
            // An unsuccessful or missing reply leaves every figure from the last successful load
            // in place.
            if (commission?.IsSuccessful == true)
            {
                // The username comes from the reply, not from the signed-in agent.
                Username = commission.Username;
                NumberOfSeniorAdvisors = commission.NumberOfSeniorAdvisors;
                NumberOfAdvisors = commission.NumberOfAdvisors;
                ActiveSeniorAdvisors = commission.ActiveSeniorAdvisors;
                InactiveSeniorAdvisors = commission.InactiveSeniorAdvisors;
                ActiveAdvisors = commission.ActiveAdvisors;
                InactiveAdvisors = commission.InactiveAdvisors;
                IndividualLifeInflow = commission.IndividualLifeInflow;
                IndividualLifeCommission = commission.IndividualLifeCommission;
                IndividualLifeBonus = commission.IndividualLifeBonus;
                GroupLifeInflow = commission.GroupLifeInflow;
                GroupLifeCommission = commission.GroupLifeCommission;
                GroupLifeBonus = commission.GroupLifeBonus;
                // The combined life figures are copied independently of the individual and group
                // ones. No check is made that the parts add up to the totals.
                LifeInflow = commission.LifeInflow;
                LifeCommission = commission.LifeCommission;
                LifeBonus = commission.LifeBonus;
                TotalOverride = commission.TotalOverride;
            }
            // The flag is false for a missing reply as well as a refused one. The message is null
            // when no reply came back.
            return (commission?.IsSuccessful == true, commission?.Message);
        }
    }
}
