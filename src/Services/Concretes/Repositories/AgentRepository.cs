/*
 * Stores Agent rows on the connection taken from the Repository base, which also supplies
 * UpdateAsync and the primary-key lookup. The class serves as both IAgentRepository and
 * IUserManager.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class AgentRepository : Repository<Agent>, IAgentRepository, IUserManager
    {
        public AgentRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        public Task<List<Agent>> GetAgents() => _connection.Table<Agent>().ToListAsync();

        public Task<Agent> GetAgentByAgentId(Guid agentId) => FindAsync(agentId);

        /// <summary>Inserts the agent, giving it an Id when it has none.</summary>
        public Task<int> SaveAsync(Agent agent)
        {
            // A preset Id is kept; only Guid.Empty is replaced.
            if (agent.Id == Guid.Empty)
                agent.Id = Guid.NewGuid();
            // Resolves to the count of rows inserted.
            return _connection.InsertAsync(agent);
        }
    }
}
