using System;
using System.Collections.Generic;
using System.Linq;
using PrideRel.Models;
using PrideRel.Models.CreateWorkPlanIdResponseModel;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Plugin.FilePicker;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Values the vehicle for a motor plan: make, model and year give the back office's value,
    /// which the agent may revise with a proof of valuation, then Proceed opens the vehicle details.
    /// </summary>
    public class MotorValuationPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>The field name the summary sends as the proof of valuation.</summary>
        public const string ValuationDocument = "User's Valuation Document";

        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IProductPlansRepository _productPlanRepository;
        private readonly Logical _logical;
        private List<ResultSample> _makes = new List<ResultSample>();
        private List<ResultSample> _models = new List<ResultSample>();
        private string _prospectId;
        private string _agentId;
        private string _productPlanId;
        private double _checkedValue;
        private double _checkiMinValue;
        private double _checkiMaxValue;

        private bool _isBusy;
        private List<string> _vehicleMakes;
        private string _selectedVehicleMake;
        private List<string> _vehicleModels;
        private string _selectedVehicleModel;
        private List<string> _vehicleYear;
        private string _selectedYear;
        private string _policyType;
        private double _vehicleValue;
        private bool _isReviseValue;
        private bool _isMainTainValue;
        private string _proofOfValuation;
        private DelegateCommand _checkiCommand;
        private DelegateCommand _changeVehicleMakeCommand;
        private DelegateCommand _pickDocumentCommand;
        private DelegateCommand _proceedCommand;

        public MotorValuationPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            Logical logical, IProductPlansRepository productPlanRepository)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _logical = logical;
            _productPlanRepository = productPlanRepository;
            VehicleYear = Enumerable.Range(0, 30).Select(i => (DateTime.Today.Year - i).ToString()).ToList();
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public List<string> VehicleMakes
        {
            get => _vehicleMakes;
            set => SetProperty(ref _vehicleMakes, value);
        }

        public string SelectedVehicleMake
        {
            get => _selectedVehicleMake;
            set => SetProperty(ref _selectedVehicleMake, value);
        }

        public List<string> VehicleModels
        {
            get => _vehicleModels;
            set => SetProperty(ref _vehicleModels, value);
        }

        public string SelectedVehicleModel
        {
            get => _selectedVehicleModel;
            set => SetProperty(ref _selectedVehicleModel, value);
        }

        public List<string> VehicleYear
        {
            get => _vehicleYear;
            set => SetProperty(ref _vehicleYear, value);
        }

        public string SelectedYear
        {
            get => _selectedYear;
            set => SetProperty(ref _selectedYear, value);
        }

        public string PolicyType
        {
            get => _policyType;
            set => SetProperty(ref _policyType, value);
        }

        /// <summary>
        /// The back office's value once checked; a value the agent types that differs from it
        /// asks for a proof of valuation.
        /// </summary>
        public double VehicleValue
        {
            get => _vehicleValue;
            set
            {
                if (SetProperty(ref _vehicleValue, value) && IsReviseValue)
                    IsMainTainValue = value != _checkedValue;
            }
        }

        public bool IsReviseValue
        {
            get => _isReviseValue;
            set => SetProperty(ref _isReviseValue, value);
        }

        public bool IsMainTainValue
        {
            get => _isMainTainValue;
            set => SetProperty(ref _isMainTainValue, value);
        }

        public string ProofOfValuation
        {
            get => _proofOfValuation;
            set => SetProperty(ref _proofOfValuation, value);
        }

        public List<FileVariable> Documents { get; } = new List<FileVariable>();

        public DelegateCommand CheckiCommand => _checkiCommand ?? (_checkiCommand = new DelegateCommand(ExecuteCheckiCommand));
        public DelegateCommand ChangeVehicleMakeCommand => _changeVehicleMakeCommand ?? (_changeVehicleMakeCommand = new DelegateCommand(ExecuteChangeVehicleMakeCommand));
        public DelegateCommand PickDocumentCommand => _pickDocumentCommand ?? (_pickDocumentCommand = new DelegateCommand(ExecutePickDocumentCommand));
        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                if (parameters.ContainsKey("ProspectId")) _prospectId = parameters["ProspectId"].ToString();
                if (parameters.ContainsKey("AgentId")) _agentId = parameters["AgentId"].ToString();
                if (parameters.ContainsKey("ProductPlanId")) _productPlanId = parameters["ProductPlanId"].ToString();
                if (Guid.TryParse(_productPlanId, out var productPlanId))
                {
                    var plan = await _productPlanRepository.GetProductPlanByProductPlanId(productPlanId);
                    PolicyType = plan?.PlanCategory;
                }
                var makes = await _logical.GetVehicleMakes();
                _makes = makes?.ReturnedObject ?? new List<ResultSample>();
                VehicleMakes = _makes.Select(m => m.Name).ToList();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            IsBusy = false;
        }

        private async void ExecuteChangeVehicleMakeCommand()
        {
            var make = _makes.FirstOrDefault(m => m.Name == SelectedVehicleMake);
            if (make == null) return;
            IsBusy = true;
            var models = await _logical.GetVehicleModels(make.Id);
            _models = models?.ReturnedObject ?? new List<ResultSample>();
            SelectedVehicleModel = null;
            VehicleModels = _models.Select(m => m.Name).ToList();
            IsBusy = false;
        }

        private async void ExecuteCheckiCommand()
        {
            if (string.IsNullOrEmpty(SelectedVehicleMake) || string.IsNullOrEmpty(SelectedVehicleModel) || string.IsNullOrEmpty(SelectedYear))
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", "Please select the vehicle make, model and year", "Ok");
                return;
            }
            IsBusy = true;
            var value = await _logical.GetVehicleValue(new VehicleValueRequest
            {
                VehicleMake = SelectedVehicleMake,
                VehicleModel = SelectedVehicleModel,
                VehicleYear = SelectedYear
            });
            IsBusy = false;
            if (value == null || !value.IsSuccessful)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", value?.Message ?? "The vehicle could not be valued. Please try again", "Ok");
                return;
            }
            _checkedValue = value.VehicleValue;
            _checkiMinValue = value.MinValue;
            _checkiMaxValue = value.MaxValue;
            IsReviseValue = false;
            VehicleValue = value.VehicleValue;
            IsMainTainValue = false;
            IsReviseValue = true;
        }

        private async void ExecutePickDocumentCommand()
        {
            try
            {
                var file = await CrossFilePicker.Current.PickFile();
                if (file == null) return;
                ExecuteFileDeleteCommand(ProofOfValuation);
                var extension = System.IO.Path.GetExtension(file.FileName).TrimStart('.').ToLowerInvariant();
                Documents.Add(new FileVariable
                {
                    FieldName = ValuationDocument,
                    FileName = file.FileName,
                    Extension = extension,
                    ContentType = extension == "pdf" ? "application/pdf" : "image/" + extension,
                    FileContent = Convert.ToBase64String(file.DataArray)
                });
                ProofOfValuation = file.FileName;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", ex.Message, "Ok");
            }
        }

        /// <summary>Removes the picked document with this file name.</summary>
        public void ExecuteFileDeleteCommand(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return;
            Documents.RemoveAll(d => d.FileName == fileName);
            ProofOfValuation = null;
        }

        private async void ExecuteProceedCommand()
        {
            if (string.IsNullOrEmpty(SelectedVehicleMake) || string.IsNullOrEmpty(SelectedVehicleModel) || string.IsNullOrEmpty(SelectedYear))
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", "Please select the vehicle make, model and year", "Ok");
                return;
            }
            var isUserValuation = IsMainTainValue;
            var navigationParameter = new NavigationParameters();
            navigationParameter.Add("ProspectId", _prospectId);
            navigationParameter.Add("AgentId", _agentId);
            navigationParameter.Add("ProductPlanId", _productPlanId);
            navigationParameter.Add("PolicyType", PolicyType);
            navigationParameter.Add("VehicleMake", SelectedVehicleMake);
            navigationParameter.Add("VehicleModel", SelectedVehicleModel);
            navigationParameter.Add("VehicleYear", SelectedYear);
            navigationParameter.Add("MotorMakeId", _makes.FirstOrDefault(m => m.Name == SelectedVehicleMake)?.Id.ToString());
            navigationParameter.Add("MotorModelId", _models.FirstOrDefault(m => m.Name == SelectedVehicleModel)?.Id.ToString());
            navigationParameter.Add("VehicleValue", VehicleValue);
            navigationParameter.Add("IsUserValuation", isUserValuation);
            // An own valuation carries no checked range, which the case reads as "use own valuation".
            navigationParameter.Add("CheckiMinValue", isUserValuation ? 0 : _checkiMinValue);
            navigationParameter.Add("CheckiMaxValue", isUserValuation ? 0 : _checkiMaxValue);
            navigationParameter.Add("UploadedDocuments", Documents.ToList());
            await _navigationService.NavigateAsync("VehicleDetailsPage", navigationParameter);
        }
    }
}
