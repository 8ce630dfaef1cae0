/*
 * Holds a check state that binds two-way by default, so a change on screen reaches the view
 * model's property, plus two colours and a command. Every change to IsChecked runs CheckedCommand
 * with the new value, whether it comes from the view or from the bound source.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRel.Controls
{
    /// <summary>
    /// A check box that runs CheckedCommand with its new state each time it is checked or unchecked.
    /// </summary>
    public class Checkbox : View
    {
        /// <summary>
        /// With no binding, a box starts unchecked; TwoWay mode writes each change back to the
        /// source.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);

        public static readonly BindableProperty CheckColorProperty = BindableProperty.Create(nameof(CheckColor), typeof(Color), typeof(Checkbox), Color.Default);

        public static readonly BindableProperty OutlineColorProperty = BindableProperty.Create(nameof(OutlineColor), typeof(Color), typeof(Checkbox), Color.Default);

        public static readonly BindableProperty CheckedCommandProperty = BindableProperty.Create(nameof(CheckedCommand), typeof(ICommand), typeof(Checkbox));

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public Color CheckColor
        {
            get => (Color)GetValue(CheckColorProperty);
            set => SetValue(CheckColorProperty, value);
        }

        public Color OutlineColor
        {
            get => (Color)GetValue(OutlineColorProperty);
            set => SetValue(OutlineColorProperty, value);
        }

        public ICommand CheckedCommand
        {
            get => (ICommand)GetValue(CheckedCommandProperty);
            set => SetValue(CheckedCommandProperty, value);
        }

        /// <summary>
        /// Runs the command after the bindings have passed the new state on.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only IsChecked triggers the command; colour and command changes just pass through
            // the base call.
            if (propertyName == nameof(IsChecked))
            {
                // With no command bound, the new state is only stored.
                CheckedCommand?.Execute(IsChecked);
            }
        }
    }
}
