using Xamarin.Forms;

namespace PrideRel.Behaviors
{
    /// <summary>Runs the search bar's SearchCommand with the new text each time the text changes.</summary>
    public class TextChangedBehavior : Behavior<SearchBar>
    {
        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs e) =>
            ((SearchBar)sender).SearchCommand?.Execute(e.NewTextValue ?? string.Empty);
    }
}
