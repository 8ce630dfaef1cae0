/*
 * Colours an entry by a check that subclasses supply. The base class hooks TextChanged on attach
 * and unhooks it on detach, and each change recolours the entry from IsValid on the new text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PrideRel.Behaviors
{
    /// <summary>Shows an entry's text in red while it fails the check, in black once it passes.</summary>
    public abstract class EntryValidatorBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        protected abstract bool IsValid(string text);

        private void OnTextChanged(object sender, TextChangedEventArgs e) =>
            ((Entry)sender).TextColor = IsValid(e.NewTextValue) ? Color.Black : Color.Red;
    }

    public class EmptyValidatorBehavior : EntryValidatorBehavior
    {
        /// <summary>
        /// Fails on null, empty or spaces only, so "  " shows red.
        /// </summary>
        protected override bool IsValid(string text) => !string.IsNullOrWhiteSpace(text);
    }

    public class NumericValidationBehavior : EntryValidatorBehavior
    {
        /// <summary>
        /// An empty field passes, while "12a" fails on the letter; char.IsDigit also accepts other
        /// Unicode decimal digits.
        /// </summary>
        protected override bool IsValid(string text) => string.IsNullOrEmpty(text) || text.All(char.IsDigit);
    }
}
