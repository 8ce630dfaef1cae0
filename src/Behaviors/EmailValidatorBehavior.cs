using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PrideRel.Behaviors
{
    /// <summary>Shows an entry's text in red while it is not a well-formed email address.</summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        private Color _textColor;

        /// <summary>The rule the entry is checked by, for a view model that must refuse a bad address.</summary>
        public static bool IsValid(string email) => !string.IsNullOrWhiteSpace(email) && EmailPattern.IsMatch(email.Trim());

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            _textColor = bindable.TextColor;
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ((Entry)sender).TextColor = string.IsNullOrEmpty(e.NewTextValue) || IsValid(e.NewTextValue) ? _textColor : Color.Red;
        }
    }
}
