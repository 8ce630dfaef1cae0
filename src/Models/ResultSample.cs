namespace PrideRel.Models
{
    /// <summary>One item of a reference list.</summary>
    public class ResultSample
    {
        public int Id { get; set; }
        public string Name { get; set; }

        // A picker shows each item by its name.
        public override string ToString() => Name;
    }
}
