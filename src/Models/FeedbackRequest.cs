/*
 * Carries an agent's name, code, email and phone together with one free-text comment.
 */
namespace PrideRel.Models
{
    public class FeedbackRequest
    {
        public string AgentFullName { get; set; }
        public string AgentCode { get; set; }
        public string AgentEmailAddress { get; set; }
        public string AgentPhoneNumber { get; set; }
        public string Comment { get; set; }
    }
}
