/*
 * Attaches to an element, finds one of its events by name through reflection, and runs a list of
 * command actions each time that event fires, passing the event args as the command parameter. It
 * also copies the element's binding context to each action whenever that context changes, so the
 * actions' Command bindings resolve against the element's view model.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Renrazo.Utilities
{
    /// <summary>
    /// Runs its actions when the named event of the element it is attached to is raised.
    /// </summary>
    [ContentProperty(nameof(Actions))]
    public class EventHandlerBehavior : Behavior<VisualElement>
    {
        private VisualElement _element;
        private EventInfo _event;
        private Delegate _handler;

        public string EventName { get; set; }

        public List<InvokeCommandAction> Actions { get; } = new List<InvokeCommandAction>();

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _element = bindable;
            // EventName must be set before the behavior is attached; an unknown name gives null
            // here, and the next call then throws.
            _event = bindable.GetType().GetRuntimeEvent(EventName);
            // Only events whose handler type is plain EventHandler accept this delegate; any other
            // handler type makes AddEventHandler throw.
            _handler = new EventHandler(OnEvent);
            _event.AddEventHandler(bindable, _handler);
            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _event.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            // The actions are not in the visual tree, so without this copy their Command bindings
            // would have no source.
            foreach (var action in Actions)
                action.BindingContext = _element.BindingContext;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (var action in Actions)
                action.Execute(e);
        }
    }

    public class InvokeCommandAction : BindableObject
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public void Execute(object parameter)
        {
            // Nothing happens when Command is unset or when CanExecute returns false for these
            // event args.
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
