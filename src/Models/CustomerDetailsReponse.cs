namespace PrideRel.Models
{
    public class CustomerDetailsReponse
    {
    }
}
