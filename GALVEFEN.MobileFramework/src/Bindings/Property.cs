/*
 * Reflection wrapper over one named property of one object, giving bindings a Value to read and
 * write and a ValueChanged event. When change listening is requested, it subscribes to
 * INotifyPropertyChanged.PropertyChanged filtered by name. Otherwise it subscribes to an
 * EventHandler event named after the property plus "Changed". Either source is reported through
 * ValueChanged, with this object as the argument. Reads and writes go through the public accessors
 * found at construction. Dispose drops all listeners and the reflection data, after which CanRead
 * and CanWrite report false.
 */
namespace GALVEFEN.MobileFramework.Bindings
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    public interface IProperty : IDisposable
    {
        bool HasValueType { get; }
        Type ValueType { get; }
        object Value { get; set; }

        event Action<IProperty> ValueChanged;

        string Path { get; }
        bool CanRead { get; }
        bool CanWrite { get; }
        object Subject { get; }
    }

    public class Property : IProperty
    {
        protected bool listenForChanges;
        protected bool disposed;
        protected object subject;
        protected string propertyName;
        protected string eventName;
        protected PropertyInfo propertyInfo;
        protected EventInfo eventInfo;
        protected EventHandler eventHandler;
        protected bool canRead;
        protected bool canWrite;

        /// <summary>
        /// eventName is derived before setupEvent needs it; for example, propertyName "Text" gives
        /// "TextChanged". A null subject or empty name leaves the object neither readable nor
        /// writable.
        /// </summary>
        internal Property(object subject, string propertyName, bool listenForChanges)
        {
            this.listenForChanges = listenForChanges;
            this.subject = subject;
            this.propertyName = propertyName;
            this.eventName = this.propertyName + "Changed";
            setupEvent();
            setupProperty();
        }

        /// <summary>
        /// disposed is set first so that an event arriving during teardown is not forwarded.
        /// teardownEvent runs before subject is nulled because it needs the subject to unsubscribe.
        /// </summary>
        public virtual void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (ValueChanged != null)
            {
                foreach (var e in ValueChanged.GetInvocationList())
                    ValueChanged -= (Action<IProperty>)e;
            }
            teardownEvent();
            teardownProperty();
            subject = null;
        }

        public event Action<IProperty> ValueChanged;

        public object Value
        {
            get
            {
                // Throws InvalidOperationException naming the property and the subject type (or
                // "<null>") when no public getter was found, and also after Dispose.
                if (!canRead)
                    throw new InvalidOperationException("cannot read property '" + propertyName + "' in object '" + (subject != null ? subject.GetType().ToString() : "<null>") + "'");
                return propertyInfo.GetMethod.Invoke(subject, null);
            }
            set
            {
                if (!canWrite)
                    throw new InvalidOperationException("cannot write property '" + propertyName + "' in object '" + (subject != null ? subject.GetType().ToString() : "<null>") + "'");
                propertyInfo.SetMethod.Invoke(subject, new object[] { value });
            }
        }

        public string Path { get { return propertyName; } }
        public bool CanRead { get { return canRead; } }
        public bool CanWrite { get { return canWrite; } }
        public object Subject { get { return subject; } }
        public bool HasValueType { get { return propertyInfo != null; } }
        public Type ValueType { get { return propertyInfo == null ? null : propertyInfo.PropertyType; } }

        /// <summary>
        /// canRead and canWrite each require the accessor both to exist and to be public, so a
        /// property with a private setter is read-only here.
        /// </summary>
        protected void setupProperty()
        {
            if (subject == null)
                return;
            if (string.IsNullOrEmpty(propertyName))
                return;
            propertyInfo = (subject == null ? null : subject.GetType().GetRuntimeProperty(propertyName));
            canWrite = (propertyInfo != null) && (propertyInfo.SetMethod != null && (propertyInfo.SetMethod.IsPublic && propertyInfo.CanWrite));
            canRead = (propertyInfo != null) && (propertyInfo.GetMethod != null && (propertyInfo.GetMethod.IsPublic && propertyInfo.CanRead));
        }

        protected void teardownProperty()
        {
            propertyInfo = null;
            canRead = false;
            canWrite = false;
        }

        /// <summary>
        /// INotifyPropertyChanged takes precedence: if the subject implements it, no "Changed"
        /// event is looked up. The fallback event must be typed exactly as EventHandler; an
        /// EventHandler&lt;T&gt; or other delegate type is skipped, and then no changes are
        /// reported.
        /// </summary>
        protected void setupEvent()
        {
            if (!listenForChanges)
                return;
            if (subject == null)
                return;
            if (string.IsNullOrEmpty(eventName))
                return;
            var npc = subject as INotifyPropertyChanged;
            if (npc != null)
            {
                npc.PropertyChanged += raiseValueChangedFromNotifyPropertyChanged;
                return;
            }
            eventInfo = subject == null ? null : subject.GetType().GetRuntimeEvent(eventName);
            if (eventInfo != null && typeof(EventHandler).GetTypeInfo().IsAssignableFrom(eventInfo.EventHandlerType.GetTypeInfo()))
            {
                eventHandler = (o, e) =>
                {
                    raiseValueChanged();
                };
                eventInfo.AddEventHandler(subject, eventHandler);
            }
        }

        /// <summary>
        /// Unsubscribes from whichever source setupEvent used, then clears the fallback event
        /// state.
        /// </summary>
        protected void teardownEvent()
        {
            var npc = subject as INotifyPropertyChanged;
            if (npc != null)
            {
                npc.PropertyChanged -= raiseValueChangedFromNotifyPropertyChanged;
            }
            if (eventHandler != null && eventInfo != null && subject != null)
            {
                eventInfo.RemoveEventHandler(subject, eventHandler);
            }
            eventInfo = null;
            eventHandler = null;
        }

        /// <summary>
        /// Matches the exact property name, so a null or empty PropertyName, which some senders use
        /// to mean every property, raises nothing.
        /// </summary>
        protected void raiseValueChangedFromNotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != propertyName)
                return;
            raiseValueChanged();
        }

        /// <summary>
        /// The delegate is copied to a local so that a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected void raiseValueChanged()
        {
            if (disposed)
                return;
            var a = ValueChanged;
            if (a != null)
                a(this);
        }
    }
}
