namespace PrideRel.Models
{
    public class Products
    {
    }
}
