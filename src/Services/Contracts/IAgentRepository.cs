/*
 * Declares the agent store: list all, find by Id, insert and update. AgentRepository takes
 * UpdateAsync from its Repository base.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IAgentRepository
    {
        Task<List<Agent>> GetAgents();
        Task<Agent> GetAgentByAgentId(Guid agentId);
        Task<int> SaveAsync(Agent agent);
        Task<int> UpdateAsync(Agent agent);
    }
}
