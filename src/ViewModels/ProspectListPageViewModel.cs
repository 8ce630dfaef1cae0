/*
 * Backs a list page of an agent's prospects. On navigation it resolves the agent from an AgentId
 * parameter, fetches that agent's prospects from the back office through Logical, and matches each
 * one against the local prospect repository before showing them. Prospects holds the full matched
 * list, while ProspectsBindable is the displayed collection, which the filter command rewrites in
 * place from Prospects. IsBusy is raised during loading and also acts as a guard, so a selection
 * is ignored while a load or a detail navigation is running. The commands create their handlers on
 * first use and pass AgentId, plus ProspectId for a selection, to the next page.
 */
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.Services.Concretes.Managers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRel.ViewModels
{
    public class ProspectListPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IAgentRepository _agentRepository;
        private readonly ICalculatorService _calculatorService;
        private readonly IProspectRepository _prospectRepository;
        private readonly Logical _logical;
        private string _title;
        private bool _isBusy;
        private bool _recordExists;
        /// <summary>
        /// Raw back office records for the agent, sorted newest first during loading; they serve
        /// only as the source for matching against local records.
        /// </summary>
        private List<ProspectDetails> _myProspects = new List<ProspectDetails>();
        /// <summary>
        /// Full matched list. Filtering reads from here, so clearing the search can restore every
        /// entry.
        /// </summary>
        private List<Prospect> _prospects = new List<Prospect>();
        /// <summary>
        /// Displayed collection. Loading and filtering change its contents rather than replace it,
        /// so the bound view is updated through collection change events.
        /// </summary>
        private ObservableCollection<Prospect> _prospectsBindable = new ObservableCollection<Prospect>();
        private DelegateCommand _addNewProspect;
        private DelegateCommand<string> _selectedProspectChanged;
        private ICommand _filterProspect;
        private string _searchText;
        
        public ObservableCollection<Prospect> ProspectsBindable
        {
            get => _prospectsBindable;
            set => SetProperty(ref _prospectsBindable, value);
        }
        
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public bool RecordExists
        {
            get => _recordExists;
            set => SetProperty(ref _recordExists, value);
        }


        public List<Prospect> Prospects
        {
            get => _prospects;
            set => SetProperty(ref _prospects, value);
        }
        
        public List<ProspectDetails> MyProspects
        {
            get => _myProspects;
            set => SetProperty(ref _myProspects, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public Agent LoggedAgent { get; set; }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }
             
        public DelegateCommand AddNewProspectCommand => _addNewProspect ?? (_addNewProspect = new DelegateCommand(ExecuteAddNewProspect));
        /// <summary>
        /// The command parameter is the prospect id as text and is forwarded unchanged as
        /// ProspectId.
        /// </summary>
        public DelegateCommand<string> SelectedProspectChanged => _selectedProspectChanged ?? (_selectedProspectChanged = new DelegateCommand<string>(ExecuteSelectedProspectChangedCommand));
        public ICommand FilterProspect => _filterProspect ?? (_filterProspect = new Command<string>(ExecuteFilterListCommand));

        public ProspectListPageViewModel(INavigationService navigationService,
                                         IPageDialogService pageDialogService,
                                         IAgentRepository agentRepository,
                                         Logical logical,
                                         ICalculatorService calculatorService,
                                         IProspectRepository prospectRepository)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _agentRepository = agentRepository;
            _logical = logical;
            _calculatorService = calculatorService;
            _prospectRepository = prospectRepository;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
           
        }

        /// <summary>
        /// Every path clears IsBusy, including failures, which are reported. If AgentId is missing
        /// or not a Guid, LoggedAgent keeps whatever value it already had.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            // Cleared first so that a true value from an earlier visit does not show while the
            // list reloads or after a failed load.
            RecordExists = false;
            try
            {
                // ContainsKey is checked before indexing, and ToString lets the value arrive
                // either as a Guid or as text.
                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out Guid agentId))
                {
                    LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
                }
                // LoadProspects reads LoggedAgent.AgentCode, so if no agent was ever set, the
                // resulting exception lands in the catch below and the error alert is shown.
                await LoadProspects();
                InitializeDefaultValues();

                // Assigning a fresh copy gives SetProperty a new reference, so it raises a change
                // notification that a plain List cannot raise by itself.
                Prospects = Prospects.ToList();
                ProspectsBindable = ProspectsBindable;

                if (Prospects != null && Prospects.Count > 0)
                {
                    RecordExists = true;
                    IsBusy = false;
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("No prospects found", "", "Ok");
                    IsBusy = false;
                }
            }
            catch (Exception) 
            {
                IsBusy = false;
                await _pageDialogService.DisplayAlertAsync("Error", "The prospects could not be loaded. Please try again.", "Ok");
            }  
        }

        /// <summary>
        /// Rebuilds Prospects and ProspectsBindable from the back office list. Each entry is either
        /// saved as a new local record or merged into its existing local record. An exception stops
        /// the loop and is rethrown to the caller, which reports it; entries processed before it
        /// stay in both lists.
        /// </summary>
        private async Task LoadProspects()
        {
            try
            {
                Prospects.Clear();
                ProspectsBindable.Clear();
                MyProspects = await _logical.GetProspectsByAgentCode(LoggedAgent.AgentCode);
                // Entries are appended below in this order, so both lists end up newest first by
                // DateCreated.
                MyProspects = MyProspects.OrderByDescending(x => x.DateCreated).ToList();
                // Loaded once before the loop, so records saved during the loop are not in this
                // snapshot.
                var prospects = await _prospectRepository.GetAll();
                foreach (var item in MyProspects)
                {
                    // A local record matches only when all six fields are equal, and the first
                    // match wins. If two back office entries match the same record, that one
                    // object is added to the lists twice.
                    var existing = prospects.FirstOrDefault(x => x.LastName == item.LastName && x.FirstName == item.FirstName && x.MobileNumber == item.PhoneNumber && x.Birthdate == item.DateOfBirth && x.Gender == item.Gender && x.Email == item.EmailAddress);
                    if (existing == null)
                    {
                        // A new local record gets a fresh Id. DateCreated and CreatedDate both
                        // take the back office creation date, and Age comes from the calculator
                        // service with null as its second argument.
                        var newItem = new Prospect
                        {
                            Id = Guid.NewGuid(),
                            FirstName = item.FirstName,
                            MiddleName = item.MiddleName,
                            LastName = item.LastName,
                            Address = item.CustomerAddress,
                            CustomerNumber = item.CustomerNumber,
                            Age = _calculatorService.GetInsuranceAge(item.DateOfBirth, null),
                            Birthdate = item.DateOfBirth,
                            Email = item.EmailAddress,
                            MobileNumber = item.PhoneNumber,
                            CreatedBy = item.CreatedBy,
                            Gender = item.Gender,
                            DateCreated = item.DateCreated,
                            CreatedDate = item.DateCreated,
                            CaseCreated = item.CaseCreated,
                            TitleId = item.Title
                        };
                        // The save is awaited before the record is added, so a failed save leaves
                        // it out of both lists.
                        var temp = await _prospectRepository.SaveProspectClientAsync(newItem);
                        Prospects.Add(newItem);
                        ProspectsBindable.Add(newItem);
                        Prospects = Prospects.ToList();
                        ProspectsBindable = ProspectsBindable;
                    }
                    else
                    {
                        // Only the creator, customer number, creation dates and case flag are
                        // refreshed; the matching fields and other details keep their local
                        // values.
                        existing.CreatedBy = item.CreatedBy;
                        existing.CustomerNumber = item.CustomerNumber;
                        existing.CreatedDate = item.DateCreated;
                        existing.DateCreated = item.DateCreated;
                        existing.CaseCreated = item.CaseCreated;
                        Prospects.Add(existing);
                        ProspectsBindable.Add(existing);
                        Prospects = Prospects.ToList();
                        ProspectsBindable = ProspectsBindable;
                        // Unlike the new-record branch, the record is already in both lists when
                        // this update runs, so it stays visible even if the update throws.
                        await _prospectRepository.UpdateAsync(existing);
                    }
                }
            }
            catch(Exception)
            {
                throw;
            }
            Prospects = Prospects.ToList();
            ProspectsBindable = ProspectsBindable;
        }

        private void InitializeDefaultValues()
        {
            Title = "My Prospects";
        }
        
        /// <summary>
        /// Sends the logged agent's Id as AgentId to the registration page. Any failure, including
        /// a null LoggedAgent, is swallowed with no message.
        /// </summary>
        private async void ExecuteAddNewProspect()
        {
            try
            {
                var navigationParameter = new NavigationParameters();
                navigationParameter.Add("AgentId", LoggedAgent.Id);
                await _navigationService.NavigateAsync("ProspectRegistrationPage", navigationParameter);
            }
            catch (Exception)
            {
               
            }
           
        }

        private async void ExecuteSelectedProspectChangedCommand(string idString)
        {
            // Reads and writes the field rather than IsBusy, so no change notification is raised.
            // It only blocks a second tap while a navigation is awaited, and it also blocks
            // selection while OnNavigatedTo has IsBusy set.
            if (!_isBusy)
            {
                try
                {
                    _isBusy = true;
                    NavigationParameters parameter = new NavigationParameters();
                    parameter.Add("ProspectId", idString);
                    parameter.Add("AgentId", LoggedAgent.Id);
                    await _navigationService.NavigateAsync("ProspectViewDetails", parameter);
                }
                catch (Exception)
                {
                }              
                finally
                {
                    // Runs whether navigation succeeds or throws, so later taps are accepted
                    // again.
                    _isBusy = false;
                }
            }
        }


        /// <summary>
        /// Filters by case-insensitive prefix on first or last name; with "jo", a prospect named
        /// John Smith or Ann Jones is kept. A null filter or a prospect with a null name throws
        /// before the collection is cleared, and the exception is swallowed, so the displayed list
        /// stays as it was.
        /// </summary>
        public void ExecuteFilterListCommand(string filterParams)
        {
            try
            {
                if (filterParams.Length >= 1)
                {
                    var filteredProspects = Prospects.Where(c => c.FirstName.ToLower().StartsWith(filterParams.ToLower()) || c.LastName.ToLower().StartsWith(filterParams.ToLower())).ToList();
                    // Contents are replaced in place, so the collection instance the view is bound
                    // to receives the updates.
                    ProspectsBindable.Clear();
                    foreach (var data in filteredProspects)
                        ProspectsBindable.Add(data);
                }
                else if (filterParams.Length <= 1 && filterParams.Length == 0)
                {
                    var filteredProspects = ProspectsBindable.Where(c => c.FirstName.ToLower().StartsWith(filterParams.ToLower()) || c.LastName.ToLower().StartsWith(filterParams.ToLower())).ToList();

                    var originals = Prospects.Where(e => e.FirstName.ToLower().StartsWith(filterParams.ToLower()) || e.LastName.ToLower().StartsWith(filterParams.ToLower())).ToList();
                    ProspectsBindable.Clear();
                    foreach (var original in originals)
                    {
                        // Null entries in Prospects are skipped rather than added to the displayed
                        // collection.
                        if(original != null)
                        {
                            ProspectsBindable.Add(original);
                        }
                    }
                }
                else
                {
                    foreach (var org in Prospects)
                    {
                        ProspectsBindable.Add(org);
                    }
                }
            }
            catch (Exception)
            {
            }
           
        }

    }
}
