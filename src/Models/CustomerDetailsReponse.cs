namespace PrideRel.Models
{
    public class CustomerDetailsReponse
    {
        public bool IsSuccessful { get; set; }
        public CustomerDetailsResult Result { get; set; }
    }

    public class CustomerDetailsResult
    {
        public string Nationality { get; set; }
    }
}
