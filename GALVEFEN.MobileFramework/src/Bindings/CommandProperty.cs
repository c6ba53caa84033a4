/*
 * Extends Property so that one segment of a binding path can connect an event to an ICommand. A
 * segment is a command target when the object has an event of that name and no property of that
 * name. It is a command source when the object has a public readable property whose type is an
 * ICommand. The constructor looks up the event and prepares a handler, and the Command setter
 * stores a command and subscribes that handler. From then on, each time the event is raised, the
 * command runs with a null parameter if CanExecute(null) allows it.
 */
namespace GALVEFEN.MobileFramework.Bindings
{
    using System;
    using System.Reflection;
    using System.Windows.Input;

    public interface ICommandProperty : IProperty, IDisposable
    {
        ICommand Command { get; set; }
    }

    public class CommandProperty : Property, ICommandProperty
    {
        protected EventInfo propertyAsEventInfo;
        protected EventHandler propertyAsEventHandler;
        protected bool handlerAdded;
        protected ICommand command;

        internal static bool IsCommand(object subject, string propertyName)
        {
            return IsCommandTarget(subject, propertyName) || IsCommandSource(subject, propertyName);
        }

        /// <summary>
        /// The property lookup runs first, so a name that resolves to a property is never treated
        /// as an event target.
        /// </summary>
        internal static bool IsCommandTarget(object subject, string propertyName)
        {
            if (subject == null)
                return false;
            if (subject.GetType().GetRuntimeProperty(propertyName) != null)
                return false;
            var eventInfo = subject.GetType().GetRuntimeEvent(propertyName);
            if (eventInfo == null)
                return false;
            return true;
        }

        /// <summary>
        /// Requires a public getter and a property type assignable to ICommand. A property declared
        /// as a class that implements ICommand also qualifies.
        /// </summary>
        internal static bool IsCommandSource(object subject, string propertyName)
        {
            if (subject == null)
                return false;
            var propertyInfo = subject.GetType().GetRuntimeProperty(propertyName);
            if (propertyInfo == null)
                return false;
            if (!propertyInfo.GetMethod.IsPublic)
                return false;
            if (!propertyInfo.CanRead)
                return false;
            var valueType = propertyInfo.PropertyType;
            if (!typeof(ICommand).GetTypeInfo().IsAssignableFrom(valueType.GetTypeInfo()))
                return false;
            return true;
        }

        internal CommandProperty(object subject, string propertyName, bool listenForChanges)
            : base(subject, propertyName, listenForChanges)
        {
            setupPropertyAsEvent();
        }

        public ICommand Command
        {
            get { return Value as ICommand; }
            // Does nothing when the subject has no event of this name. After the first assignment,
            // handlerAdded stays true, so later values are ignored and the first command remains
            // the one that runs.
            set
            {
                if (subject == null || propertyAsEventInfo == null)
                    return;
                if (handlerAdded)
                    return;
                command = value;
                propertyAsEventInfo.AddEventHandler(subject, propertyAsEventHandler);
                handlerAdded = true;
            }
        }

        /// <summary>
        /// teardownPropertyAsEvent runs before base.Dispose because it needs subject, which the
        /// base class clears.
        /// </summary>
        public override void Dispose()
        {
            if (disposed)
                return;
            teardownPropertyAsEvent();
            base.Dispose();
        }

        /// <summary>
        /// Only creates the handler. Subscribing waits for the Command setter, so an event raised
        /// before then runs nothing.
        /// </summary>
        protected void setupPropertyAsEvent()
        {
            if (subject == null)
                return;
            propertyAsEventInfo = subject.GetType().GetRuntimeEvent(propertyName);
            if (propertyAsEventInfo != null)
                propertyAsEventHandler = new EventHandler(handleTargetEvent);
        }

        /// <summary>
        /// Removes the handler only if it was added, then clears the event state so the Command
        /// setter returns early afterwards.
        /// </summary>
        protected void teardownPropertyAsEvent()
        {
            if (subject == null)
                return;
            if (propertyAsEventInfo == null)
                return;
            if (handlerAdded)
                propertyAsEventInfo.RemoveEventHandler(subject, propertyAsEventHandler);
            propertyAsEventInfo = null;
            propertyAsEventHandler = null;
            handlerAdded = false;
        }

        /// <summary>
        /// The event arguments are ignored, and the command always receives a null parameter.
        /// </summary>
        protected void handleTargetEvent(object sender, EventArgs e)
        {
            if (disposed)
                return;
            if (command == null)
                return;
            if (command.CanExecute(null))
                command.Execute(null);
        }
    }
}
