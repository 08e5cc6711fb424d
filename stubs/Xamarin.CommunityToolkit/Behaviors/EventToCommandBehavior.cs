// Stand-in for Xamarin.CommunityToolkit.Behaviors.EventToCommandBehavior: runs Command, with the raw event args as its
// parameter, each time the element it is attached to raises the event named by EventName.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        private EventInfo eventInfo;
        private Delegate eventHandler;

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

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);

            // A behaviour does not inherit its element's data, so bindings such as "{Binding SearchCountryCommand}" follow the element's.
            SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: bindable));

            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event named '{EventName}'.", nameof(EventName));
            var onEvent = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            eventHandler = onEvent.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo.RemoveEventHandler(bindable, eventHandler);
            eventInfo = null;
            eventHandler = null;
            RemoveBinding(BindingContextProperty);

            base.OnDetachingFrom(bindable);
        }

        /// <summary>
        /// With no CommandParameter or EventArgsConverter in this stub, the raw event args always
        /// go to the command, as in the toolkit when neither is set.
        /// </summary>
        private void OnEvent(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command != null && command.CanExecute(eventArgs))
            {
                command.Execute(eventArgs);
            }
        }
    }
}
