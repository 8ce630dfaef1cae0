namespace PrideRel.Models
{
    public class ErranderSignInModel
    {
    }
}
