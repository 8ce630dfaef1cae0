/*
 * Builds the general log rows when the page is navigated to. The agent is looked up by the
 * "AgentId" Guid parameter, and its prospects are those whose CreatedBy equals the agent's
 * AgentCode. All product plans are then joined to those prospects by ProspectId, newest
 * DateCreated first, and each becomes a GeneralLog row. ItemExists tells the page whether there
 * are rows, and an empty log also shows an alert. Any exception only clears IsBusy, so the
 * previous list stays.
 */
using PrideRel.Models;
using PrideRel.Services.Contracts;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrideRel.ViewModels
{
    /// <summary>Backs the general log: every plan of the agent's prospects, with its customer.</summary>
    public class GeneralLogPageViewModel : BindableBase, INavigationAware
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly IAgentRepository _agentRepository;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlansRepository;
        private string _title;
        private bool _isBusy;
        private bool _itemExists;
        private List<GeneralLog> _generalLogList = new List<GeneralLog>();

        public GeneralLogPageViewModel(IPageDialogService pageDialogService,
                                       IAgentRepository agentRepository,
                                       IProspectRepository prospectRepository,
                                       IProductPlansRepository productPlansRepository)
        {
            _pageDialogService = pageDialogService;
            _agentRepository = agentRepository;
            _prospectRepository = prospectRepository;
            _productPlansRepository = productPlansRepository;
        }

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

        public bool ItemExists
        {
            get => _itemExists;
            set => SetProperty(ref _itemExists, value);
        }

        public List<GeneralLog> GeneralLogList
        {
            get => _generalLogList;
            set => SetProperty(ref _generalLogList, value);
        }

        public Agent LoggedAgent { get; set; }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            Title = "General Log";
            IsBusy = true;
            try
            {
                // LoggedAgent keeps its earlier value if the key is missing or does not parse. If
                // that value is null, the next line throws, and the catch below swallows it.
                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out Guid agentId))
                {
                    LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
                }
                // The prospects are keyed by Id for the join. Two prospects with the same Id make
                // ToDictionary throw, and that ends up in the catch.
                var prospects = (await _prospectRepository.GetAll()).Where(p => p.CreatedBy == LoggedAgent.AgentCode).ToDictionary(p => p.Id);
                // Plans of prospects from other agents are dropped.
                var plans = (await _productPlansRepository.GetAll()).Where(p => prospects.ContainsKey(p.ProspectId)).OrderByDescending(p => p.DateCreated);
                // PolicyKey prefers the policy id and falls back to the case id. For example,
                // PolicyId "" and CaseId "C1" give key "C1", IsPolicyID 0 and IsCaseID 1. With
                // both empty, the key is the CaseId value and both flags are 0.
                GeneralLogList = plans.Select(plan => new GeneralLog
                {
                    CustomerName = prospects[plan.ProspectId].FullName,
                    CustomerNumber = prospects[plan.ProspectId].CustomerNumber,
                    PolicyName = plan.PlanCategory,
                    PolicyKey = !string.IsNullOrEmpty(plan.PolicyId) ? plan.PolicyId : plan.CaseId,
                    IsPolicyID = !string.IsNullOrEmpty(plan.PolicyId) ? 1 : 0,
                    IsCaseID = string.IsNullOrEmpty(plan.PolicyId) && !string.IsNullOrEmpty(plan.CaseId) ? 1 : 0
                }).ToList();
                ItemExists = GeneralLogList.Count > 0;
                // Busy is cleared before the alert, so the indicator stops while the alert is
                // open.
                IsBusy = false;
                if (!ItemExists)
                    await _pageDialogService.DisplayAlertAsync("General Log", "No products have been logged yet.", "Ok");
            }
            catch (Exception)
            {
                // No message is shown. GeneralLogList and ItemExists keep their previous values.
                IsBusy = false;
            }
        }
    }
}
