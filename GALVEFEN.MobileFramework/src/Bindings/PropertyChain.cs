/*
 * Resolves a dotted path such as "User.Address.City" against a root object as a list of Property
 * links, one per segment, each bound to the value of the link before it, and presents the leaf as
 * one IProperty. When listening, every link reports changes to ringPropertyChanged, which rebuilds
 * the links after the changed one and raises ValueChanged. While any segment cannot be resolved
 * the chain is incomplete: Value reads null, writes are dropped, and CanRead, CanWrite and
 * HasValueType report false.
 */
namespace GALVEFEN.MobileFramework.Bindings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PropertyChain : IProperty
    {
        protected bool disposed;
        protected bool listenForChanges;
        protected object rootSubject;
        protected string path;
        protected IList<KeyValuePair<string, IProperty>> chain;
        protected static readonly char pathSeparator = '.';
        protected bool isComplete;
        protected IList<string> names;

        internal PropertyChain(object rootSubject, string path, bool listenForChanges)
        {
            this.listenForChanges = listenForChanges;
            this.rootSubject = rootSubject;
            this.path = path;
            chain = new List<KeyValuePair<string, IProperty>>();
            // Splitting on '.' gives one name per link. A null or empty path gives no names, setup
            // then builds nothing, and isComplete stays false.
            names = string.IsNullOrEmpty(this.path) ? new List<string>() : new List<string>(this.path.Split(pathSeparator));
            setup();
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (ValueChanged != null)
            {
                foreach (var e in ValueChanged.GetInvocationList())
                    ValueChanged -= (Action<IProperty>)e;
            }
            teardown();
        }

        public event Action<IProperty> ValueChanged;

        public object Value
        {
            get
            {
                if (!isComplete || chain.Count < 1)
                    return null;
                return chain.Last().Value.Value;
            }
            set
            {
                if (!isComplete || chain.Count < 1)
                    return;
                chain.Last().Value.Value = value;
            }
        }

        public string Path { get { return path; } }
        public bool CanRead { get { return isComplete && chain.Count >= 1 ? chain.Last().Value.CanRead : false; } }
        public bool CanWrite { get { return isComplete && chain.Count >= 1 ? chain.Last().Value.CanWrite : false; } }
        public object Subject { get { return rootSubject; } }
        public bool HasValueType { get { return isComplete && chain.Count >= 1 ? chain.Last().Value.HasValueType : false; } }
        public Type ValueType { get { return isComplete && chain.Count >= 1 ? chain.Last().Value.ValueType : null; } }

        protected void setup()
        {
            if (rootSubject == null)
                return;
            if (string.IsNullOrEmpty(path))
                return;
            buildChain();
        }

        protected void teardown()
        {
            foreach (var kvp in chain)
                kvp.Value.Dispose();
            chain.Clear();
            rootSubject = null;
        }

        /// <summary>
        /// Rebuilds every link after prop, or the whole chain when prop is null. Trace for names
        /// [User, Address, City] after the Address link changes: delChain is [City] and delPath is
        /// names.Skip(3 - 1) = [City]. The old City link is disposed and removed, and a new City
        /// link is built on the Address link's current value.
        /// </summary>
        protected void buildChain(IProperty prop = null)
        {
            var oldPropObj = chain.Count < 1 ? null : chain.Last().Value;
            // A change in the leaf link alters no subject further down, so nothing is rebuilt.
            if (prop != null && prop == oldPropObj)
                return;
            // Walking from the end stops at prop. ToList copies the links so that the loop below
            // can remove them from chain.
            var delChain = chain.Reverse().TakeWhile(pp => pp.Value != prop).ToList();
            var delPath = names.Skip(chain.Count - delChain.Count).ToList();
            foreach (var dc in delChain)
            {
                dc.Value.Dispose();
                chain.Remove(dc);
            }
            object subj = rootSubject;
            if (chain.Count > 0)
                subj = chain.Last().Value.CanRead ? chain.Last().Value.Value : null;
            foreach (var p in delPath)
            {
                // A null intermediate value stops the walk, leaving fewer links than names, so
                // isComplete becomes false.
                if (subj == null)
                    break;
                // A segment becomes a CommandProperty when it names an event or an ICommand
                // property; otherwise it becomes a plain Property.
                var newProp = CommandProperty.IsCommand(subj, p) ? new CommandProperty(subj, p, listenForChanges) : new Property(subj, p, listenForChanges);
                subj = newProp.CanRead ? newProp.Value : null;
                chain.Add(new KeyValuePair<string, IProperty>(p, newProp));
                if (listenForChanges)
                    newProp.ValueChanged += ringPropertyChanged;
            }
            isComplete = chain.Count == names.Count;
        }

        protected void ringPropertyChanged(IProperty property)
        {
            if (disposed)
                return;
            var wasComplete = isComplete;
            buildChain(property);
            var nowComplete = this.isComplete;
            // A change in completeness is raised, and so is any change while the chain is complete,
            // including a change of the leaf value alone.
            if (wasComplete != nowComplete || nowComplete)
                raiseValueChanged();
        }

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
