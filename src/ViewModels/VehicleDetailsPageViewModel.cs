/*
 * Gathers a vehicle's identity, branch, rider rates and documents for a motor quote, then stores
 * them locally and opens the summary. OnNavigatedTo keeps the arriving parameters in _received,
 * appends any documents passed along, and loads branches from Logical, saving them to the branch
 * repository before offering them. The rate amounts and TotalPremium are only read here.
 * ExecuteProceedCommand validates the entries, builds a MotorProduct and a MotorRiders tied to it
 * by Id, saves the product before the riders, and forwards ids from _received with the new product
 * id, the documents and the branch code. Picking a file replaces any document already held under
 * the same field name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    /// The vehicle's registration, chassis and engine numbers, the branch, the rates whose parts
    /// and total the page's code-behind works out, and the documents; Proceed saves the motor
    /// product with its riders and opens the summary.
    /// </summary>
    public class VehicleDetailsPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IMotorProductRepository _motorProductRepository;
        private readonly IMotorRidersRepository _motorRidersRepository;
        private readonly IGenBizBranchRepository _genBizBranchRepository;
        private readonly Logical _logical;
        /// <summary>
        /// Holds the parameters of the last arrival that carried a ProductPlanId. Proceed reads the
        /// prospect, plan and agent ids, the vehicle make, model and year, and CheckiMinValue and
        /// CheckiMaxValue from it rather than from bound fields.
        /// </summary>
        private INavigationParameters _received = new NavigationParameters();

        private bool _isBusy;
        private string _policyType;
        private double _vehicleValue;
        private bool _isUserValuation;
        private string _registrationNumber;
        private string _chassisNumber;
        private string _engineNumber;
        /// <summary>
        /// Starts true, so Proceed's chassis check passes until something sets ConditionsMet to
        /// false.
        /// </summary>
        private bool _conditionsMet = true;
        private List<GenBizBranch> _genBizBranches;
        private GenBizBranch _selectedBranch;
        private string _baseRate;
        private bool _isBaseRate;
        private double _baseRateCalculated;
        private string _baseRateBindable;
        private string _ebb;
        private bool _isEBB;
        private double _ebbCalculated;
        private string _ebbBindable;
        private string _flood;
        private bool _isFlood;
        private double _floodCalculated;
        private string _floodBindable;
        private string _selectedTppdvalue;
        private string _selectedTppdAmountPayable;
        private string _extraTPPDBindable;
        private double _carTrackerCalculated;
        private double _totalPremium;
        private string _totalPremiumBindable;
        private string _selectedDocumentType;
        private DelegateCommand _pickDocumentCommand;
        private DelegateCommand<string> _fileDeleteCommand;
        private DelegateCommand _proceedCommand;

        public VehicleDetailsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, Logical logical,
            IMotorProductRepository motorProductRepository, IMotorRidersRepository motorRidersRepository, IGenBizBranchRepository genBizBranchRepository)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _logical = logical;
            _motorProductRepository = motorProductRepository;
            _motorRidersRepository = motorRidersRepository;
            _genBizBranchRepository = genBizBranchRepository;
        }

        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        public string PolicyType { get => _policyType; set => SetProperty(ref _policyType, value); }
        public double VehicleValue { get => _vehicleValue; set => SetProperty(ref _vehicleValue, value); }
        public bool IsUserValuation { get => _isUserValuation; set => SetProperty(ref _isUserValuation, value); }
        public string RegistrationNumber { get => _registrationNumber; set => SetProperty(ref _registrationNumber, value); }

        /// <summary>A newly typed number meets the conditions until the page's check refuses it.</summary>
        public string ChassisNumber
        {
            get => _chassisNumber;
            set
            {
                // SetProperty returns true only when the value differs. Re-entering the same
                // chassis number therefore leaves a false ConditionsMet false, while any real
                // change sets it back to true.
                if (SetProperty(ref _chassisNumber, value))
                    ConditionsMet = true;
            }
        }

        public string EngineNumber { get => _engineNumber; set => SetProperty(ref _engineNumber, value); }
        public bool ConditionsMet { get => _conditionsMet; set => SetProperty(ref _conditionsMet, value); }
        public List<GenBizBranch> GenBizBranches { get => _genBizBranches; set => SetProperty(ref _genBizBranches, value); }
        public GenBizBranch SelectedBranch { get => _selectedBranch; set => SetProperty(ref _selectedBranch, value); }

        /// <summary>
        /// Each rider (base rate, EBB, flood) has its rate text, a flag, an amount and a display
        /// string. Proceed copies the text, flag and amount into MotorRiders, and no code in this
        /// class sets the amounts or the display strings.
        /// </summary>
        public string BaseRate { get => _baseRate; set => SetProperty(ref _baseRate, value); }
        /// <summary>
        /// Proceed refuses to continue while this is false, whereas IsEBB and IsFlood are only
        /// saved.
        /// </summary>
        public bool IsBaseRate { get => _isBaseRate; set => SetProperty(ref _isBaseRate, value); }
        public double BaseRateCalculated { get => _baseRateCalculated; set => SetProperty(ref _baseRateCalculated, value); }
        public string BaseRateBindable { get => _baseRateBindable; set => SetProperty(ref _baseRateBindable, value); }
        public string EBB { get => _ebb; set => SetProperty(ref _ebb, value); }
        public bool IsEBB { get => _isEBB; set => SetProperty(ref _isEBB, value); }
        public double EBBCalculated { get => _ebbCalculated; set => SetProperty(ref _ebbCalculated, value); }
        public string EBBBindable { get => _ebbBindable; set => SetProperty(ref _ebbBindable, value); }
        public string Flood { get => _flood; set => SetProperty(ref _flood, value); }
        public bool IsFlood { get => _isFlood; set => SetProperty(ref _isFlood, value); }
        public double FloodCalculated { get => _floodCalculated; set => SetProperty(ref _floodCalculated, value); }
        public string FloodBindable { get => _floodBindable; set => SetProperty(ref _floodBindable, value); }

        /// <summary>TPPD cover amounts and the unit rate charged per million above the plan's base.</summary>
        public List<string> TppdValues { get; } = new List<string> { "1000000", "2000000", "3000000", "5000000", "10000000" };
        public List<string> TppdAmountsPayable { get; } = new List<string> { "1000", "1500", "2000", "2500" };
        public string SelectedTppdvalue { get => _selectedTppdvalue; set => SetProperty(ref _selectedTppdvalue, value); }
        public string SelectedTppdAmountPayable { get => _selectedTppdAmountPayable; set => SetProperty(ref _selectedTppdAmountPayable, value); }
        /// <summary>
        /// ExtraTPPDCalculated parses this text with the current culture, so whatever the page
        /// writes here decides the saved extra TPPD amount. Null or non-numeric text saves 0.
        /// </summary>
        public string ExtraTPPDBindable { get => _extraTPPDBindable; set => SetProperty(ref _extraTPPDBindable, value); }
        /// <summary>The extra TPPD charge the TPPD picker last showed, 0 when none.</summary>
        public double ExtraTPPDCalculated => double.TryParse(ExtraTPPDBindable, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out var extraTppd) ? extraTppd : 0;
        /// <summary>
        /// Saved as the rider's CarTrackerAmount; unlike the other riders it has no rate text or
        /// flag here.
        /// </summary>
        public double CarTrackerCalculated { get => _carTrackerCalculated; set => SetProperty(ref _carTrackerCalculated, value); }
        /// <summary>
        /// Proceed refuses a total of zero or less, so a premium that was never worked out blocks
        /// saving. Otherwise the value becomes MotorProduct.Premium.
        /// </summary>
        public double TotalPremium { get => _totalPremium; set => SetProperty(ref _totalPremium, value); }
        public string TotalPremiumBindable { get => _totalPremiumBindable; set => SetProperty(ref _totalPremiumBindable, value); }

        /// <summary>The documents the summary and the case read, by field name.</summary>
        public List<string> DocumentTypes { get; } = new List<string>
        {
            "Client Signature", "Vehicle License", "Proof of Ownership", "Full Front View", "Full Back View",
            "Car Right Side View", "Car Left Side View", "Dashboard of Vehicle", "Vehicle Inspection Form",
            "Vehicle Inspection Number", "Proof of Rate Concession", "Consent Form"
        };
        /// <summary>
        /// Picking a file needs a value here, and it becomes the new document's FieldName.
        /// </summary>
        public string SelectedDocumentType { get => _selectedDocumentType; set => SetProperty(ref _selectedDocumentType, value); }
        /// <summary>
        /// Observable so the page's list follows adds and removals. It is seeded from
        /// UploadedDocuments on arrival and sent on to the summary as a new list.
        /// </summary>
        public ObservableCollection<FileVariable> Documents { get; } = new ObservableCollection<FileVariable>();

        /// <summary>
        /// Each command is built on first read and then reused, so every binding gets the same
        /// instance.
        /// </summary>
        public DelegateCommand PickDocumentCommand => _pickDocumentCommand ?? (_pickDocumentCommand = new DelegateCommand(ExecutePickDocumentCommand));
        public DelegateCommand<string> FileDeleteCommand => _fileDeleteCommand ?? (_fileDeleteCommand = new DelegateCommand<string>(ExecuteFileDeleteCommand));
        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        /// <summary>
        /// Nothing is cleared on leaving, so the entries are still there when the user comes back
        /// from the summary.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Declared async void, so the caller does not wait for the branch load; IsBusy covers that
        /// wait instead.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Coming back from the summary brings no parameters; the first arrival's stay.
            if (!parameters.ContainsKey("ProductPlanId")) return;
            IsBusy = true;
            try
            {
                // Replaced whole, so a later arrival with a ProductPlanId discards earlier values
                // such as AgentId unless it passes them again.
                _received = parameters;
                PolicyType = parameters.GetValue<string>("PolicyType");
                VehicleValue = parameters.GetValue<double>("VehicleValue");
                IsUserValuation = parameters.GetValue<bool>("IsUserValuation");
                // Incoming documents are appended as given; unlike a picked file, they do not
                // displace one with the same field name.
                if (parameters.ContainsKey("UploadedDocuments"))
                    foreach (var document in parameters.GetValue<List<FileVariable>>("UploadedDocuments"))
                        Documents.Add(document);
                // The branches are kept locally too: the summary looks its branch up by code.
                var branches = await _logical.GetBranches(1);
                // A null response or a null ReturnedObject gives an empty list, so the picker
                // shows no branches instead of throwing. Each branch gets a fresh Guid, and its
                // back-office Id becomes the BranchCode that Proceed forwards as "Branch".
                var genBizBranches = (branches?.ReturnedObject ?? new List<ResultSample>())
                    .Select(b => new GenBizBranch { Id = Guid.NewGuid(), BranchCode = b.Id, BranchName = b.Name }).ToList();
                // If saving throws, control jumps to the catch before GenBizBranches is set, so no
                // branches are offered.
                await _genBizBranchRepository.SaveBranchesAsync(genBizBranches);
                GenBizBranches = genBizBranches;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            // Reached both after success and after a caught failure.
            IsBusy = false;
        }

        private async void ExecutePickDocumentCommand()
        {
            // Without a chosen type the new file would have no field name, so the user is stopped
            // before the picker opens.
            if (string.IsNullOrEmpty(SelectedDocumentType))
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", "Please select the document to upload", "Ok");
                return;
            }
            try
            {
                var file = await CrossFilePicker.Current.PickFile();
                // A null result returns here, before the removal below, so any earlier document of
                // that type stays.
                if (file == null) return;
                // Removes any document already held under this field name, so the picker keeps one
                // per type.
                ExecuteFileDeleteCommand(SelectedDocumentType);
                // For example, "Scan.PDF" gives "pdf" and the content type "application/pdf",
                // while "car.JPG" gives "jpg" and "image/jpg". Any other extension is labelled
                // "image/" followed by the extension.
                var extension = System.IO.Path.GetExtension(file.FileName).TrimStart('.').ToLowerInvariant();
                // The whole file is held in memory as a Base64 string.
                Documents.Add(new FileVariable
                {
                    FieldName = SelectedDocumentType,
                    FileName = file.FileName,
                    Extension = extension,
                    ContentType = extension == "pdf" ? "application/pdf" : "image/" + extension,
                    FileContent = Convert.ToBase64String(file.DataArray)
                });
            }
            catch (Exception ex)
            {
                // Picker, read and encoding failures are reported in an alert rather than thrown.
                await _pageDialogService.DisplayAlertAsync("Oooops!", ex.Message, "Ok");
            }
        }

        /// <summary>Removes the document held under this field name.</summary>
        public void ExecuteFileDeleteCommand(string fieldName)
        {
            // ToList copies the matches first, because removing from Documents while enumerating
            // it directly would throw. A field name with no document removes nothing. This method
            // serves both FileDeleteCommand and the picker's replace step.
            foreach (var document in Documents.Where(d => d.FieldName == fieldName).ToList())
                Documents.Remove(document);
        }

        /// <summary>
        /// Checks run in order: chassis validity, then required fields, then the signature. Each
        /// failure shows its own alert and returns before IsBusy is set.
        /// </summary>
        private async void ExecuteProceedCommand()
        {
            if (!ConditionsMet)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Chassis number invalid", "Ok");
                return;
            }
            // A false IsBaseRate or a TotalPremium of 0 gives the same message as an empty field,
            // for example when all the text is filled in but the premium has not been worked out.
            if (string.IsNullOrEmpty(RegistrationNumber) || string.IsNullOrEmpty(ChassisNumber) || string.IsNullOrEmpty(EngineNumber)
                || SelectedBranch == null || !IsBaseRate || TotalPremium <= 0)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", "Please fill in the registration, chassis and engine numbers, the branch and the base rate", "Ok");
                return;
            }
            // The summary PDF carries the client's signature.
            if (!Documents.Any(d => d.FieldName == "Client Signature"))
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", "Please upload the client's signature", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // A missing or unparsable value leaves Guid.Empty, which is saved as is. ToString
                // lets either a Guid or its text form parse.
                Guid.TryParse(_received["ProspectId"]?.ToString(), out var prospectId);
                Guid.TryParse(_received["ProductPlanId"]?.ToString(), out var productPlanId);
                // VehicleValue is stored as text formatted with the current culture, while the
                // Checki bounds stay numbers.
                var motorProduct = new MotorProduct
                {
                    Id = Guid.NewGuid(),
                    ProspectId = prospectId,
                    ProductPlanId = productPlanId,
                    VehicleMake = _received.GetValue<string>("VehicleMake"),
                    VehicleModel = _received.GetValue<string>("VehicleModel"),
                    VehicleYear = _received.GetValue<string>("VehicleYear"),
                    MotorMakeId = _received.GetValue<string>("MotorMakeId"),
                    MotorModelId = _received.GetValue<string>("MotorModelId"),
                    VehicleValue = VehicleValue.ToString(),
                    CheckiMinValue = _received.GetValue<double>("CheckiMinValue"),
                    CheckiMaxValue = _received.GetValue<double>("CheckiMaxValue"),
                    PlateNumber = RegistrationNumber,
                    ChassisNumber = ChassisNumber,
                    EngineNumber = EngineNumber,
                    BaseRate = BaseRate,
                    Premium = TotalPremium
                };
                // Tied to the product through MotorProductId. Extra TPPD counts as chosen only
                // when both a cover value and an amount payable are selected, and its amount comes
                // from the display text via ExtraTPPDCalculated.
                var riders = new MotorRiders
                {
                    Id = Guid.NewGuid(),
                    MotorProductId = motorProduct.Id,
                    BaseRate = BaseRate,
                    BaseRateAmount = BaseRateCalculated,
                    IsEBB = IsEBB,
                    EBB = EBB,
                    EBBAmount = EBBCalculated,
                    IsFlood = IsFlood,
                    Flood = Flood,
                    FloodAmount = FloodCalculated,
                    CarTrackerAmount = CarTrackerCalculated,
                    IsExtraTppd = !string.IsNullOrEmpty(SelectedTppdvalue) && !string.IsNullOrEmpty(SelectedTppdAmountPayable),
                    ExtraTppdValue = SelectedTppdvalue,
                    ExtraTppdChoice = SelectedTppdAmountPayable,
                    ExtraTppdAmount = ExtraTPPDCalculated
                };
                // The product is saved first. If the riders save then fails, the product stays
                // saved, navigation is skipped and the error is shown.
                await _motorProductRepository.SaveAsync(motorProduct);
                await _motorRidersRepository.SaveAsync(riders);

                var navigationParameter = new NavigationParameters();
                // The original objects from _received are forwarded rather than the parsed Guids,
                // while MotorProductId goes as a Guid.
                navigationParameter.Add("ProspectId", _received["ProspectId"]);
                navigationParameter.Add("ProductPlanId", _received["ProductPlanId"]);
                navigationParameter.Add("MotorProductId", motorProduct.Id);
                navigationParameter.Add("AgentId", _received["AgentId"]);
                navigationParameter.Add("PolicyType", PolicyType);
                navigationParameter.Add("UploadedDocuments", Documents.ToList());
                // SelectedBranch cannot be null here because of the check above, and its code
                // matches a branch saved to the repository on arrival.
                navigationParameter.Add("Branch", SelectedBranch.BranchCode);
                await _navigationService.NavigateAsync("VehicleSummaryPage", navigationParameter);
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", ex.Message, "Ok");
            }
            // Cleared once navigation finishes or an error alert has been shown.
            IsBusy = false;
        }
    }
}
