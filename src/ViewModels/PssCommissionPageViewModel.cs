/*
 * Fetches the Pss commission report through Logical and exposes each figure as a bindable property
 * for a commission page. Every property setter goes through SetProperty, so the page refreshes
 * field by field as ShowCommission copies the reply. The figures held only here sit beside
 * LifeInflow, LifeCommission and TotalOverride, which this override also fills; those are
 * inherited from CommissionPageViewModel.
 */
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The figures of PssCommissionPage, for a month or the year to date.
    /// </summary>
    public class PssCommissionPageViewModel : CommissionPageViewModel
    {
        /// <summary>
        /// Backing fields for the figures below. Each keeps its default, or the last loaded value,
        /// until a successful reply overwrites it.
        /// </summary>
        private decimal _motorInflow;
        private decimal _nonMotorInflow;
        private decimal _actual;
        private decimal _budget;
        private decimal _motorCommission;
        private decimal _nonMotorCommission;
        private decimal _totalCommission;
        private decimal _percentageAchieved;
        private string _dsmCode;
        private decimal _numberSlg;

        /// <summary>
        /// All dependencies go straight to the base class, which also owns the _logical field used
        /// by ShowCommission.
        /// </summary>
        public PssCommissionPageViewModel(Logical logical, IAgentRepository agentRepository, IPageDialogService pageDialogService)
            : base(logical, agentRepository, pageDialogService)
        {
        }

        public decimal MotorInflow
        {
            get => _motorInflow;
            set => SetProperty(ref _motorInflow, value);
        }

        public decimal NonMotorInflow
        {
            get => _nonMotorInflow;
            set => SetProperty(ref _nonMotorInflow, value);
        }

        public decimal Actual
        {
            get => _actual;
            set => SetProperty(ref _actual, value);
        }

        public decimal Budget
        {
            get => _budget;
            set => SetProperty(ref _budget, value);
        }

        public decimal MotorCommission
        {
            get => _motorCommission;
            set => SetProperty(ref _motorCommission, value);
        }

        public decimal NonMotorCommission
        {
            get => _nonMotorCommission;
            set => SetProperty(ref _nonMotorCommission, value);
        }

        public decimal TotalCommission
        {
            get => _totalCommission;
            set => SetProperty(ref _totalCommission, value);
        }

        public decimal PercentageAchieved
        {
            get => _percentageAchieved;
            set => SetProperty(ref _percentageAchieved, value);
        }

        public string DsmCode
        {
            get => _dsmCode;
            set => SetProperty(ref _dsmCode, value);
        }

        public decimal NumberSlg
        {
            get => _numberSlg;
            set => SetProperty(ref _numberSlg, value);
        }

        protected override async Task<(bool IsSuccessful, string Message)> ShowCommission(CommissionRequest request)
        {
            var commission = await _logical.GetPssCommission(request);
            // A null reply, or one with IsSuccessful false, skips every assignment. The page then
            // keeps whatever figures it showed before rather than dropping to zeros.
            if (commission?.IsSuccessful == true)
            {
                MotorInflow = commission.MotorInflow;
                NonMotorInflow = commission.NonMotorInflow;
                Actual = commission.Actual;
                Budget = commission.Budget;
                MotorCommission = commission.MotorCommission;
                NonMotorCommission = commission.NonMotorCommission;
                TotalCommission = commission.TotalCommission;
                PercentageAchieved = commission.PercentageAchieved;
                // These three properties belong to the base class. They are filled here together
                // with this class's own figures.
                LifeInflow = commission.LifeInflow;
                LifeCommission = commission.LifeCommission;
                DsmCode = commission.DsmCode;
                NumberSlg = commission.NumberSlg;
                TotalOverride = commission.TotalOverride;
            }
            // The flag is false both for a missing reply and a refused one. The message is null
            // when there is no reply at all, so callers cannot count on having text to show.
            return (commission?.IsSuccessful == true, commission?.Message);
        }
    }
}
