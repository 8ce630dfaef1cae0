/*
 * The using brings in CaseVariables, which PMRequestParam sends along with the name, pro_uid,
 * tas_uid and trigger list.
 */
using PrideRel.Models.CreateWorkPlanIdResponseModel;

namespace PrideRel.Models.CustomerOnboardingCreateCase
{
    public class PMRequestParam
    {
        public string name { get; set; }
        public string pro_uid { get; set; }
        public string tas_uid { get; set; }
        public string[] triggers { get; set; }
        public CaseVariables caseVariables { get; set; }
    }
}
