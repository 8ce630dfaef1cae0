/*
 * An Entry subclass that adds nothing; it behaves as a plain Entry.
 */
using Xamarin.Forms;

namespace PrideRel.Controls
{
    public class CustomEntry : Entry
    {
    }
}
