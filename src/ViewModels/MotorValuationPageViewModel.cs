/*
 * Drives the vehicle valuation step of a motor plan on a base view model that supplies the vehicle
 * lists, selections, busy flag and LoadVehicleMakes. Arriving stores the prospect, agent and plan
 * ids as strings and looks up the plan category as PolicyType. CheckiCommand fetches the back
 * office's value and range. From then on, a typed value that differs from the checked one turns
 * IsMainTainValue on, which calls for a document picked through PickDocumentCommand. Proceed
 * forwards the ids, vehicle, value, range and documents to vehicle details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideRel.Models;
using PrideRel.Models.CreateWorkPlanIdResponseModel;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Plugin.FilePicker;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Values the vehicle for a motor plan: make, model and year give the back office's value,
    /// which the agent may revise with a proof of valuation, then Proceed opens the vehicle details.
    /// </summary>
    public class MotorValuationPageViewModel : VehiclePageViewModel
    {
        /// <summary>The field name the summary sends as the proof of valuation.</summary>
        public const string ValuationDocument = "User's Valuation Document";

        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IProductPlansRepository _productPlanRepository;
        /// <summary>
        /// Kept as the strings received and forwarded unchanged on Proceed.
        /// </summary>
        private string _prospectId;
        private string _agentId;
        private string _productPlanId;
        /// <summary>
        /// The value last returned by the back office, which typed values are compared against.
        /// </summary>
        private double _checkedValue;
        /// <summary>
        /// The back office's range for the checked value, forwarded on Proceed unless the agent
        /// keeps an own valuation.
        /// </summary>
        private double _checkiMinValue;
        private double _checkiMaxValue;

        private string _policyType;
        private double _vehicleValue;
        private bool _isReviseValue;
        private bool _isMainTainValue;
        private string _proofOfValuation;
        private DelegateCommand _checkiCommand;
        private DelegateCommand _pickDocumentCommand;
        private DelegateCommand _proceedCommand;

        public MotorValuationPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            Logical logical, IProductPlansRepository productPlanRepository)
            : base(logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _productPlanRepository = productPlanRepository;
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
                // The comparison runs only once a check has enabled revising, and SetProperty
                // returns false for an unchanged value. For example, with 2,000,000 checked,
                // typing 2,500,000 sets IsMainTainValue true, and typing 2,000,000 back sets it
                // false; the comparison uses exact double equality.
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
        public DelegateCommand PickDocumentCommand => _pickDocumentCommand ?? (_pickDocumentCommand = new DelegateCommand(ExecutePickDocumentCommand));
        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Coming back from vehicle details brings no parameters; the vehicle chosen stays.
            if (!parameters.ContainsKey("ProductPlanId")) return;
            IsBusy = true;
            try
            {
                if (parameters.ContainsKey("ProspectId")) _prospectId = parameters["ProspectId"].ToString();
                if (parameters.ContainsKey("AgentId")) _agentId = parameters["AgentId"].ToString();
                if (parameters.ContainsKey("ProductPlanId")) _productPlanId = parameters["ProductPlanId"].ToString();
                // A plan id that is not a GUID skips the lookup and leaves PolicyType as it was; a
                // plan that is not found gives null.
                if (Guid.TryParse(_productPlanId, out var productPlanId))
                {
                    var plan = await _productPlanRepository.GetProductPlanByProductPlanId(productPlanId);
                    PolicyType = plan?.PlanCategory;
                }
                await LoadVehicleMakes();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            IsBusy = false;
        }

        private async void ExecuteCheckiCommand()
        {
            // All three selections are required before the back office is asked.
            if (string.IsNullOrEmpty(SelectedVehicleMake) || string.IsNullOrEmpty(SelectedVehicleModel) || string.IsNullOrEmpty(SelectedYear))
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", "Please select the vehicle make, model and year", "Ok");
                return;
            }
            // The busy flag covers only the remote call, so it is off again before the failure
            // alert appears.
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
            // Stored before VehicleValue changes, so the comparison in its setter uses the new
            // reference.
            _checkedValue = value.VehicleValue;
            _checkiMinValue = value.MinValue;
            _checkiMaxValue = value.MaxValue;
            // Revising is off while the checked value is assigned, so the setter skips its
            // comparison. The flag is then cleared explicitly, and only after that are later edits
            // compared.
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
                // A null file, returned when nothing is picked, leaves the current proof in place.
                if (file == null) return;
                // Removing the current proof first makes a new pick replace it rather than add a
                // second document.
                ExecuteFileDeleteCommand(ProofOfValuation);
                // The extension is lowercased without its dot. For example, scan.PDF gives pdf and
                // the content type application/pdf, while photo.jpg gives image/jpg.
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
            // An empty name is a no-op, which is the case on the first pick.
            if (string.IsNullOrEmpty(fileName)) return;
            // Removes every document with that name; the proof name is cleared even if none
            // matched.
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
            // The ids come from the base class's loaded lists, matched by display name; no match
            // passes null.
            navigationParameter.Add("MotorMakeId", _makes.FirstOrDefault(m => m.Name == SelectedVehicleMake)?.Id.ToString());
            navigationParameter.Add("MotorModelId", _models.FirstOrDefault(m => m.Name == SelectedVehicleModel)?.Id.ToString());
            // A value typed before any check goes with IsUserValuation false, since the setter
            // compares only after a check.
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
