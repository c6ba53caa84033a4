/*
 * Routes property-change notifications from view models to per-binding adapters. Every Bind
 * overload reduces its lambda to a property name and ends in the string overload. That overload
 * keeps one BindDispatcher per view model in a static dictionary, created on first use and
 * subscribed to that view model's PropertyChanged. Each binding becomes a BindContext in its
 * dispatcher's list: the context hands the target to its adapter, and the dispatcher forwards each
 * matching notification to it. DefaultBindingAdapter wraps a plain Action<T> by reading the
 * property through reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace GALVEFEN.MobileFramework.MVVM
{
    /// <summary>
    /// Contract for one binding: AttachTarget is called once when the binding is created, before
    /// any update, and DetachTarget when it is unbound.
    /// </summary>
    public interface IBindingAdapter
    {
        void AttachTarget(object target, string propertyName, INotifyPropertyChanged viewModel);
        void DetachTarget();

        /// <summary>
        /// Called with the notifying view model as sender whenever a notification names the bound
        /// property, and once right after attaching.
        /// </summary>
        void UpdateFromSource(object sender, PropertyChangedEventArgs e);
        void UpdateFromView(object data);
    }

    public class BindManager
    {
        /// <summary>
        /// One dispatcher, and so one PropertyChanged subscription, per view model however many
        /// bindings it carries; keys compare by the view model's Equals.
        /// </summary>
        private static Dictionary <INotifyPropertyChanged, BindDispatcher> bindDispatchers = new Dictionary<INotifyPropertyChanged, BindDispatcher>();

        static string UnrollExpression( MemberExpression expr )
        {
            string s = expr.Member.Name;
            if ( expr.NodeType != ExpressionType.Constant )
                s = UnrollExpression( expr.Expression as MemberExpression ) + "." + s;
            return s;
        }

        /// <summary>
        /// Expression&lt;Func&lt;T&gt;&gt; derives from LambdaExpression, so this cast always
        /// succeeds.
        /// </summary>
        public static void Bind< T >( object target, INotifyPropertyChanged viewModel, Expression< Func< T > > property, IBindingAdapter bindingAdapter )
        {
            Bind(target, viewModel, property as LambdaExpression, bindingAdapter);
        }

        /// <summary>
        /// For example, Bind(label, vm, () =&gt; vm.Title, t =&gt; label.Text = t) binds "Title"
        /// and calls the handler with vm.Title at once and after each Title notification.
        /// </summary>
        public static void Bind<T>(object target, INotifyPropertyChanged viewModel, Expression<Func<T>> property, Action<T> handler)
        {
            Bind(target, viewModel, property, new DefaultBindingAdapter<T>(handler));
        }

        public static void Bind(object target, INotifyPropertyChanged viewModel, LambdaExpression property, IBindingAdapter bindingAdapter)
        {
            // The body must be a member access; only the last member name is taken, so () =>
            // vm.Header.Title binds "Title" on the view model passed in, and any other body leaves
            // this null so the next line throws.
            var bodyMemberExrpession = property.Body as MemberExpression;
            string propertyName = bodyMemberExrpession.Member.Name;
            Bind(target, viewModel, propertyName, bindingAdapter);
        }

        public static void Bind(object target, INotifyPropertyChanged viewModel, string propertyName, IBindingAdapter bindingAdapter)
        {
            BindDispatcher bindDispatcher;
            // The dispatcher is created lazily, on the first binding for this view model.
            if (!bindDispatchers.TryGetValue(viewModel, out bindDispatcher))
            {
                bindDispatcher = new BindDispatcher(viewModel);
                bindDispatchers.Add(viewModel, bindDispatcher);
            }
            // There is no duplicate check: binding the same target and name twice adds two
            // contexts, both updated, and one UnBind removes both.
            bindDispatcher.AttachAdapter(target, propertyName, bindingAdapter);
        }

        public static void UnBind<T>(object target, Expression<Func<T>> property)
        {
            UnBind(target, property as LambdaExpression);
        }

        public static void UnBind(object target, LambdaExpression property)
        {
            var bodyMemberExrpession = property.Body as MemberExpression;
            string propertyName = bodyMemberExrpession.Member.Name;
            UnBind(target, propertyName);
        }

        public static void UnBind(object target, string propertyName)
        {
            // No view model is given, so every dispatcher is searched; targets match by reference
            // and names exactly.
            foreach (var bindDispatcher in bindDispatchers)
            {
                bindDispatcher.Value.DetachAdapter(target, propertyName);
            }
        }

        private class BindDispatcher : IDisposable
        {
            INotifyPropertyChanged viewModel;
            private List<BindContext> bindContextList = new List<BindContext>();

            public BindDispatcher(INotifyPropertyChanged viewModel)
            {
                this.viewModel = viewModel;
                // Every notification from this view model now passes through OnPropertyChanged
                // below.
                this.viewModel.PropertyChanged += OnPropertyChanged;
            }

            public void AttachAdapter(object target, string propertyName, IBindingAdapter bindingAdapter)
            {
                BindManager.BindContext bindContext = new BindManager.BindContext(target, propertyName, this.viewModel, bindingAdapter);
                this.bindContextList.Add(bindContext);
                // Pushes the current value to the new adapter at once, as if the view model had
                // just raised a change for this property.
                bindContext.OnPropertyChanged(this.viewModel, new PropertyChangedEventArgs(propertyName));
            }

            public int DetachAdapter(object target, string propertyName)
            {
                // Matches are gathered first because removing from a List while enumerating it
                // throws.
                var detachList = new List<BindContext>();
                foreach( BindContext bindContext in bindContextList)
                {
                    if (bindContext.Target == target && bindContext.PropertyName == propertyName)
                    {
                        detachList.Add(bindContext);
                    }
                }

                foreach( BindContext bindContext in detachList )
                {
                    bindContext.DetachTarget();
                    this.bindContextList.Remove(bindContext);
                }
                // Returns how many bindings are still left on this view model.
                return this.bindContextList != null ? this.bindContextList.Count : 0;
            }


            void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // An adapter must not Bind or UnBind on this view model while handling an update,
                // because changing the list during this enumeration throws.
                foreach (var bindContext in this.bindContextList)
                {
                    // Exact, case-sensitive match, so a notification with a null or empty name
                    // reaches no binding made with a real property name.
                    if (bindContext.PropertyName == e.PropertyName)
                        bindContext.OnPropertyChanged( sender, e );
                }
            }

            public override string ToString()
            {
                return string.Format("[BindDispatcher: viewmodel={0}]", this.viewModel);
            }

            public void Dispose()
            {
                this.viewModel.PropertyChanged -= OnPropertyChanged;
            }
        }

        public class BindContext
        {
            /// <summary>
            /// A fresh Guid per context, so two bindings with the same target and name still have
            /// distinct keys.
            /// </summary>
            private Guid key;
            public Guid Key
            {
                get { return this.key; }
            }

            private object target;
            public object Target
            {
                get { return this.target; }
            }

            private string propertyName;
            public string PropertyName
            {
                get { return this.propertyName; }
            }

            private IBindingAdapter bindingAdapter;
            public IBindingAdapter BindingAdapter
            {
                get { return this.bindingAdapter; }
            }

            public BindContext(object target, string propertyName, Action<object, PropertyChangedEventArgs> bindAction)
            {
                this.key = Guid.NewGuid();
                this.target = target;
                this.propertyName = propertyName;
            }

            /// <summary>
            /// The adapter gets its target here, before the dispatcher sends it the first update.
            /// </summary>
            public BindContext(object target, string propertyName, INotifyPropertyChanged viewModel, IBindingAdapter bindingAdapter)
            {
                this.key = Guid.NewGuid();
                this.target = target;
                this.propertyName = propertyName;
                this.bindingAdapter = bindingAdapter;
                this.bindingAdapter.AttachTarget(this.target, this.propertyName, viewModel);
            }
            public void DetachTarget()
            {
                bindingAdapter.DetachTarget();
            }

            public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                this.bindingAdapter.UpdateFromSource(sender, e);
            }
        }

    }

    /// <summary>
    /// Stores only what AttachTarget receives; the public update methods forward to protected hooks
    /// that do nothing here, so subclasses override OnModelChange and OnViewChange.
    /// </summary>
    public class BindingAdapter : IBindingAdapter
    {
        protected object target;
        protected INotifyPropertyChanged viewModel;
        protected string propertyName;

        public BindingAdapter()
        {
        }

        public virtual void AttachTarget(object target, string propertyName, INotifyPropertyChanged viewModel)
        {
            this.target = target;
            this.propertyName = propertyName;
            this.viewModel = viewModel;
        }

        public virtual void DetachTarget()
        {
        }

        protected virtual void OnModelChange(object sender, PropertyChangedEventArgs e)
        {
        }

        protected virtual void OnViewChange(object data, string propertyName)
        {
        }

        public void UpdateFromSource(object sender, PropertyChangedEventArgs e)
        {
            OnModelChange(sender, e);
        }

        public void UpdateFromView(object data)
        {
            // Passes the name stored by AttachTarget, which stays null if no target was attached.
            OnViewChange(data, this.propertyName);
        }
    }

    public class DefaultBindingAdapter<T> : BindingAdapter
    {
        Action<T> handler;
        public DefaultBindingAdapter(Action<T> handler)
        {
            this.handler = handler;
        }


        protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
        {
            // Finds the property on the view model's runtime type by the notification's name; the
            // cast throws if its type differs from T, and an unknown name leaves prop null.
            var prop = viewModel.GetType().GetRuntimeProperty(e.PropertyName);
            T value = (T)prop.GetValue(viewModel);
            handler(value);
        }

        protected override void OnViewChange(object data, string propertyName)
        {
        }
    }
}
