/*
 * Fills a read-only profile from the agent record stored on the device, then adds two back-office
 * lookups. OnNavigatedTo is the only entry point. It needs an AgentId parameter that parses as a
 * Guid and copies the local record's fields into bindable properties. Only after that does it
 * await the sub-agent code and the SBU name, so the local details can appear before the remote
 * calls finish.
 */
using System;
using System.Linq;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The signed-in agent's profile: the details kept on the device, the advisor's sub-agent code
    /// and the SBU's name from the back office.
    /// </summary>
    public class MyProfilePageViewModel : BindableBase, INavigationAware
    {
        private readonly IAgentRepository _agentRepository;
        /// <summary>
        /// Back-office client, used here only for the advisor details and the SBU list.
        /// </summary>
        private readonly Logical _logical;
        private string _fullName;
        private string _agentCode;
        private string _subAgentCode;
        private bool _isAdvisor;
        private string _phoneNumber;
        private string _emailAddress;
        /// <summary>
        /// SbuCode is the key that picks SbuName out of the SBU list.
        /// </summary>
        private int _sbuCode;
        private string _sbuName;
        private int _gender;
        private byte[] _profilePicture;

        public MyProfilePageViewModel(IAgentRepository agentRepository, Logical logical)
        {
            _agentRepository = agentRepository;
            _logical = logical;
        }

        public string FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value);
        }

        public string AgentCode
        {
            get => _agentCode;
            set => SetProperty(ref _agentCode, value);
        }

        public string SubAgentCode
        {
            get => _subAgentCode;
            set => SetProperty(ref _subAgentCode, value);
        }

        public bool IsAdvisor
        {
            get => _isAdvisor;
            set => SetProperty(ref _isAdvisor, value);
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public int SbuCode
        {
            get => _sbuCode;
            set => SetProperty(ref _sbuCode, value);
        }

        public string SbuName
        {
            get => _sbuName;
            set => SetProperty(ref _sbuName, value);
        }

        public int Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        public byte[] ProfilePicture
        {
            get => _profilePicture;
            set => SetProperty(ref _profilePicture, value);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A missing key, or a value that does not parse as a Guid, leaves every property at
            // its default, so the page stays blank.
            if (!parameters.ContainsKey("AgentId") || !Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                return;
            var agent = await _agentRepository.GetAgentByAgentId(agentId);
            // An id with no stored agent also leaves the page blank.
            if (agent == null)
                return;

            FullName = agent.FullName;
            AgentCode = agent.AgentCode;
            IsAdvisor = agent.IsAdvisor;
            PhoneNumber = agent.ContactNumber;
            EmailAddress = agent.EmailAddress;
            SbuCode = agent.SbuCode;
            Gender = agent.Gender;
            ProfilePicture = agent.Picture;

            // Only advisors get a sub-agent code. The first advisor record returned for the agent
            // code is used, and a null or empty list leaves SubAgentCode null.
            if (agent.IsAdvisor)
                SubAgentCode = (await _logical.GetAdvisorsDetailsByAgentcode(agent.AgentCode))?.FirstOrDefault()?.SubAgentCode;
            // The whole SBU list is fetched and searched locally. For an agent with SbuCode 12,
            // the first entry whose SbuCode is 12 gives the name, and no match leaves SbuName
            // null.
            SbuName = (await _logical.GetSBUDetails())?.FirstOrDefault(sbu => sbu.SbuCode == agent.SbuCode)?.SbuName;
        }
    }
}
