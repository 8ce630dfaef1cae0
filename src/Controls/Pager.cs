using Xamarin.Forms;

namespace PrideRel.Controls
{
    /// <summary>
    /// Shows one page of a set at a time: the one in CurrentPage.
    /// </summary>
    public class Pager : ContentView
    {
        public static readonly BindableProperty CurrentPageProperty = BindableProperty.Create(nameof(CurrentPage), typeof(View), typeof(Pager),
            propertyChanged: (bindable, oldValue, newValue) => ((Pager)bindable).Content = (View)newValue);

        public View CurrentPage
        {
            get => (View)GetValue(CurrentPageProperty);
            set => SetValue(CurrentPageProperty, value);
        }
    }
}
