/*
 * Declares an empty model type that carries no data of its own.
 */
namespace PrideRel.Models
{
    public class ProspectCaseCreated
    {
    }
}
