/*
 * Pairs a product name with a form path, both strings.
 */
namespace PrideRel.Models
{
    public class Products
    {
        public string ProductName { get; set; }
        public string FormPath { get; set; }
    }
}
