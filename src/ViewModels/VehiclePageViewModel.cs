/*
 * Base for pages where a vehicle is chosen; derived classes supply OnNavigatedTo.
 * LoadVehicleMakes, which derived classes can call, fills _makes from Logical and shows their
 * names. Running ChangeVehicleMakeCommand maps the chosen make name back to its Id, fetches that
 * make's models into _models and clears the chosen model. The protected lists keep the ids behind
 * the names shown in the pickers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// What the motor valuation and AutoGo booking pages share: the vehicle's make, model and year,
    /// the makes from the back office and a make's models once it is picked.
    /// </summary>
    public abstract class VehiclePageViewModel : BindableBase, INavigationAware
    {
        protected readonly Logical _logical;
        /// <summary>
        /// Both start empty, so a make lookup before loading finds nothing instead of failing on
        /// null.
        /// </summary>
        protected List<ResultSample> _makes = new List<ResultSample>();
        protected List<ResultSample> _models = new List<ResultSample>();
        private bool _isBusy;
        private List<string> _vehicleMakes;
        private string _selectedVehicleMake;
        private List<string> _vehicleModels;
        private string _selectedVehicleModel;
        private string _selectedYear;
        private DelegateCommand _changeVehicleMakeCommand;

        protected VehiclePageViewModel(Logical logical)
        {
            _logical = logical;
        }

        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        public List<string> VehicleMakes { get => _vehicleMakes; set => SetProperty(ref _vehicleMakes, value); }
        public string SelectedVehicleMake { get => _selectedVehicleMake; set => SetProperty(ref _selectedVehicleMake, value); }
        public List<string> VehicleModels { get => _vehicleModels; set => SetProperty(ref _vehicleModels, value); }
        public string SelectedVehicleModel { get => _selectedVehicleModel; set => SetProperty(ref _selectedVehicleModel, value); }
        /// <summary>This year and the twenty-nine before it.</summary>
        public List<string> VehicleYear { get; } = Enumerable.Range(0, 30).Select(i => (DateTime.Today.Year - i).ToString()).ToList();
        public string SelectedYear { get => _selectedYear; set => SetProperty(ref _selectedYear, value); }

        /// <summary>
        /// Built on first read and reused afterwards.
        /// </summary>
        public DelegateCommand ChangeVehicleMakeCommand => _changeVehicleMakeCommand ?? (_changeVehicleMakeCommand = new DelegateCommand(ExecuteChangeVehicleMakeCommand));

        /// <summary>
        /// Nothing is cleared on leaving the page.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public abstract void OnNavigatedTo(INavigationParameters parameters);

        protected async Task LoadVehicleMakes()
        {
            var makes = await _logical.GetVehicleMakes();
            // A null response or a null ReturnedObject leaves no makes. VehicleMakes is replaced
            // as a whole list, so the picker refreshes.
            _makes = makes?.ReturnedObject ?? new List<ResultSample>();
            VehicleMakes = _makes.Select(m => m.Name).ToList();
        }

        private async void ExecuteChangeVehicleMakeCommand()
        {
            // Matches by name, and the first make wins if two share one. With no match, for
            // example when nothing is selected yet, it returns without fetching or setting IsBusy.
            var make = _makes.FirstOrDefault(m => m.Name == SelectedVehicleMake);
            if (make == null) return;
            IsBusy = true;
            var models = await _logical.GetVehicleModels(make.Id);
            _models = models?.ReturnedObject ?? new List<ResultSample>();
            // Cleared before the list changes, so a model of the previous make does not stay
            // selected.
            SelectedVehicleModel = null;
            VehicleModels = _models.Select(m => m.Name).ToList();
            IsBusy = false;
        }
    }
}
