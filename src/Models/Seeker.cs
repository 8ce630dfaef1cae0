namespace PrideRel.Models
{
    public class Seeker
    {
        public string EmailAddress { get; set; }
    }
}
