/*
 * Fetches an advisor's commission for a request and shows it on a page through Prism bindable
 * properties. ShowCommission overrides CommissionPageViewModel and awaits the inherited Logical
 * instance. It copies each figure into a property whose setter raises change notifications for the
 * bound page, then reports success and the message back as a tuple. Only a successful response
 * changes any figure.
 */
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The figures of AdvisorCommissionPage, for a month or the year to date.
    /// </summary>
    public class AdvisorCommissionPageViewModel : CommissionPageViewModel
    {
        /// <summary>
        /// Backing fields; change them only through the property setters so that SetProperty can
        /// notify bindings.
        /// </summary>
        private string _username;
        private decimal _budget;
        private decimal _actual;
        private decimal _individualLifeInflow;
        private decimal _individualLifeCommission;
        private decimal _individualLifeBonus;
        private decimal _percentageAchieved;
        private decimal _groupLifeInflow;
        private decimal _groupLifeCommission;
        private decimal _groupLifeBonus;
        private decimal _lifeBonus;

        /// <summary>
        /// Hands every dependency to the base; _logical, used below, is inherited.
        /// </summary>
        public AdvisorCommissionPageViewModel(Logical logical, IAgentRepository agentRepository, IPageDialogService pageDialogService)
            : base(logical, agentRepository, pageDialogService)
        {
        }

        public string Username
        {
            get => _username;
            // SetProperty stores the value and raises PropertyChanged only when it differs from
            // the current one, so setting the same value again does not refresh the view.
            set => SetProperty(ref _username, value);
        }

        public decimal Budget
        {
            get => _budget;
            set => SetProperty(ref _budget, value);
        }

        public decimal Actual
        {
            get => _actual;
            set => SetProperty(ref _actual, value);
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

        /// <summary>
        /// Taken as the response gives it, not computed here from Actual and Budget.
        /// </summary>
        public decimal PercentageAchieved
        {
            get => _percentageAchieved;
            set => SetProperty(ref _percentageAchieved, value);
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

        /// <summary>
        /// Also taken as given, not summed from the individual and group bonuses.
        /// </summary>
        public decimal LifeBonus
        {
            get => _lifeBonus;
            set => SetProperty(ref _lifeBonus, value);
        }

        protected override async Task<(bool IsSuccessful, string Message)> ShowCommission(CommissionRequest request)
        {
            // A null result is handled by the null-conditional checks below rather than throwing.
            var commission = await _logical.GetAdvisorCommission(request);
            // On a null or failed response, every property keeps its earlier value, so figures
            // from a previous request stay shown.
            if (commission?.IsSuccessful == true)
            {
                Username = commission.Username;
                Budget = commission.Budget;
                Actual = commission.Actual;
                IndividualLifeInflow = commission.IndividualLifeInflow;
                IndividualLifeCommission = commission.IndividualLifeCommission;
                IndividualLifeBonus = commission.IndividualLifeBonus;
                PercentageAchieved = commission.PercentageAchieved;
                // LifeInflow, LifeCommission and TotalOverride are inherited from
                // CommissionPageViewModel, not declared in this class.
                LifeInflow = commission.LifeInflow;
                LifeCommission = commission.LifeCommission;
                GroupLifeInflow = commission.GroupLifeInflow;
                GroupLifeCommission = commission.GroupLifeCommission;
                GroupLifeBonus = commission.GroupLifeBonus;
                LifeBonus = commission.LifeBonus;
                TotalOverride = commission.TotalOverride;
            }
            // A null response gives (false, null), so the message may be null. A failed response
            // gives (false, its Message), and a successful one gives (true, its Message).
            return (commission?.IsSuccessful == true, commission?.Message);
        }
    }
}
