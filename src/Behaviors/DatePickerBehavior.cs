using System;
using Xamarin.Forms;

namespace PrideRel.Behaviors
{
    /// <summary>Keeps a date picker from offering a date after today.</summary>
    public class DatePickerBehavior : Behavior<DatePicker>
    {
        protected override void OnAttachedTo(DatePicker bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.MaximumDate = DateTime.Today;
        }
    }
}
