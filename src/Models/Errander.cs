namespace PrideRel.Models
{
    public class Errander
    {
        public string EmailAddress { get; set; }
    }
}
