using System.Collections.Generic;

namespace PrideRel.Models
{
    public class TravelCostResponse
    {
        public string message { get; set; }
        public TravelCostResult ReturnedObject { get; set; }
    }

    /// <summary>The benefits of the quoted variant and its cost.</summary>
    public class TravelCostResult
    {
        public List<string> BenefitName { get; set; }
        public List<TravelPlanCost> TravelPlanCost { get; set; }
    }

    /// <summary>A plan's cost and its benefit values, in the order of the benefit names.</summary>
    public class TravelPlanCost
    {
        public double PlanCost { get; set; }
        public List<string> BenefitValue { get; set; }
    }
}
