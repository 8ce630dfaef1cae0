using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRel.Behaviors
{
    /// <summary>
    /// Runs Command when the view raises the event named EventName. The command gets
    /// CommandParameter, else the event's arguments passed through Converter.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        private View _associatedObject;
        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter Converter { get; set; }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _associatedObject = bindable;
            // The behavior's bindings resolve against the view's binding context.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            _eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            _handler = new EventHandler<EventArgs>(OnEvent).GetMethodInfo().CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            _eventInfo?.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            _associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = _associatedObject.BindingContext;

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            var parameter = CommandParameter ?? (Converter == null ? eventArgs : Converter.Convert(eventArgs, typeof(object), null, null));
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
