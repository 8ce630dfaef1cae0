using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRel.Behaviors
{
    /// <summary>Runs <see cref="Command"/> when the attached view raises the event named <see cref="EventName"/>,
    /// with the event's arguments passed through <see cref="Converter"/>.</summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        View _view;
        EventInfo _event;
        Delegate _handler;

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

        public IValueConverter Converter
        {
            get => (IValueConverter)GetValue(ConverterProperty);
            set => SetValue(ConverterProperty, value);
        }

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            _view = view;
            BindingContext = view.BindingContext;
            view.BindingContextChanged += OnViewBindingContextChanged;
            _event = view.GetType().GetRuntimeEvent(EventName);
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(view, _handler);
        }

        protected override void OnDetachingFrom(View view)
        {
            _event?.RemoveEventHandler(view, _handler);
            view.BindingContextChanged -= OnViewBindingContextChanged;
            _view = null;
            base.OnDetachingFrom(view);
        }

        void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = _view.BindingContext;

        void OnEvent(object sender, EventArgs eventArgs)
        {
            var parameter = Converter == null ? eventArgs : Converter.Convert(eventArgs, typeof(object), null, null);
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
