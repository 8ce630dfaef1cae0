using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PrideRel.Behaviors
{
    /// <summary>
    /// Colours an entry's text red while it is not an email address.
    /// </summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var valid = string.IsNullOrEmpty(e.NewTextValue) || EmailPattern.IsMatch(e.NewTextValue);
            ((Entry)sender).TextColor = valid ? Color.Default : Color.Red;
        }
    }
}
