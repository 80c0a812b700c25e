/*
 * Lets markup route any event of an element to a command. Setting the attached Event property
 * hooks one shared static handler to that event by reflection. When the event fires, the handler
 * reads the element's attached Command and passes it the sender and event args wrapped in
 * EventParameters.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Factory.Core.Wpf.Behaviors
{
    /// <summary>
    /// Attached behavior: when the element's event named by Event is raised, Command runs with the
    /// event's EventParameters.
    /// </summary>
    public static class EventCommand
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(EventCommand));

        public static readonly DependencyProperty EventProperty =
            DependencyProperty.RegisterAttached("Event", typeof(string), typeof(EventCommand), new PropertyMetadata(null, OnEventChanged));

        /// <summary>
        /// Looked up once; every hooked event gets a delegate to this same static method.
        /// </summary>
        private static readonly MethodInfo s_handler = typeof(EventCommand).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Static);

        public static ICommand GetCommand(DependencyObject element) { return (ICommand)element.GetValue(CommandProperty); }
        public static void SetCommand(DependencyObject element, ICommand value) { element.SetValue(CommandProperty, value); }
        public static string GetEvent(DependencyObject element) { return (string)element.GetValue(EventProperty); }
        public static void SetEvent(DependencyObject element, string value) { element.SetValue(EventProperty, value); }

        private static void OnEventChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // The old event is unhooked before the new one is hooked, so changing Event moves the
            // handler, and setting it to null only unhooks.
            Hook(element, e.OldValue as string, false);
            Hook(element, e.NewValue as string, true);
        }

        private static void Hook(DependencyObject element, string eventName, bool add)
        {
            // A name that is not an event of the element's runtime type is ignored.
            EventInfo eventInfo = eventName == null ? null : element.GetType().GetEvent(eventName);
            if (eventInfo == null)
                return;
            // Delegates to the same static method compare equal, so a fresh delegate built for
            // removal detaches the one added earlier; a handler type that cannot bind to (object,
            // EventArgs) makes CreateDelegate throw.
            Delegate handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, s_handler);
            if (add)
                eventInfo.AddEventHandler(element, handler);
            else
                eventInfo.RemoveEventHandler(element, handler);
        }

        private static void OnEvent(object sender, EventArgs e)
        {
            var element = sender as DependencyObject;
            // Command is read when the event fires, so it may be set before or after Event.
            ICommand command = element == null ? null : GetCommand(element);
            var parameters = new EventParameters(sender, e);
            if (command != null && command.CanExecute(parameters))
                command.Execute(parameters);
        }
    }
}
