/*
 * Bridges a view's event to a bindable command. On attach it finds the named event by reflection
 * and hooks a handler. Each time the event fires, the handler picks a parameter and runs the
 * command if CanExecute allows. On detach it unhooks the handler. The behavior copies the view's
 * binding context and follows its changes, so a Command binding resolves against the same object
 * as the view's own bindings. Setting EventName before attaching only stores it, because
 * OnAttachedTo reads it then.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRel.Behaviors
{
    /// <summary>
    /// Runs a command when the named event of the view it is attached to fires, passing its
    /// CommandParameter, else the event arguments through the converter. It follows the view's
    /// binding context so that the command binds to the page's view model. Without an event name
    /// it does nothing.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        /// <summary>
        /// While the behavior is attached, a new value swaps the hooked event through
        /// OnEventNameChanged; before that it is just kept.
        /// </summary>
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty ConverterProperty =
            BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        /// <summary>
        /// The delegate and the event it was added to are kept together so DeregisterEvent can
        /// remove exactly the handler that RegisterEvent added.
        /// </summary>
        private Delegate _handler;
        private EventInfo _eventInfo;

        public View AssociatedObject { get; private set; }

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

        public IValueConverter Converter
        {
            get => (IValueConverter)GetValue(ConverterProperty);
            set => SetValue(ConverterProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;
            // Copied here because the view may already have its context when the behavior
            // attaches; the handler hooked below keeps it current after that.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            // AssociatedObject must be set before this call, because RegisterEvent returns early
            // while it is null.
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Unhooked before AssociatedObject is cleared, since RemoveEventHandler needs the view
            // as its target.
            DeregisterEvent();
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            AssociatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = AssociatedObject.BindingContext;

        private void RegisterEvent(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || AssociatedObject == null)
                return;
            // The lookup uses the view's runtime type, so an event declared on a subclass of View
            // is found; an unknown name throws instead of doing nothing.
            _eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name)
                ?? throw new ArgumentException($"EventToCommandBehavior: cannot register the '{name}' event.");
            // OnEvent takes two object parameters, so through parameter contravariance the one
            // method can become a delegate of the event's own handler type, such as
            // EventHandler<TextChangedEventArgs>.
            _handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(AssociatedObject, _handler);
        }

        private void DeregisterEvent()
        {
            if (_eventInfo != null && _handler != null)
                _eventInfo.RemoveEventHandler(AssociatedObject, _handler);
            _eventInfo = null;
            _handler = null;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            if (Command == null)
                return;
            // A set CommandParameter wins; otherwise the converter's result is passed, or the raw
            // arguments when there is no converter. For example, with
            // TextChangedEventArgsConverter and no parameter, typing "ab" passes "ab".
            var parameter = CommandParameter ?? (Converter != null ? Converter.Convert(eventArgs, typeof(object), null, null) : eventArgs);
            if (Command.CanExecute(parameter))
                Command.Execute(parameter);
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            if (behavior.AssociatedObject == null)
                return;
            behavior.DeregisterEvent();
            behavior.RegisterEvent((string)newValue);
        }
    }
}
