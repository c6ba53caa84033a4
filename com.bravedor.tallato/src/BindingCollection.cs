/*
 * Binds views found under one root view to properties of INotifyPropertyChanged data contexts and
 * to click and touch actions, and records each binding so it can be undone later. Every
 * data-binding method follows the same path: it looks the control up by id under the root view,
 * builds an IBindingAdapter through BindingAdapterBase or BindingAdapterViewPager, passes control,
 * context, property and adapter to BindManager.Bind, and then appends a Binding record. Property
 * selectors are reduced to a member name or kept as an expression. RemoveBindings() replays each
 * record into BindManager.UnBind or unsubscribes the stored event handler. For view pagers, each
 * attached page view gets its own nested BindingCollection.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using System.Reflection;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Holds the bindings made for one view tree, so that calling RemoveBindings() once releases
    /// all of them together.
    /// </summary>
    public class BindingCollection
    {
        /// <summary>
        /// Root that every id-based overload searches with FindViewById. Android returns null for
        /// an id that is not under it, and the overloads that then read control.Context throw
        /// NullReferenceException.
        /// </summary>
        private View view;
        /// <summary>
        /// One record per Bind call, with no check for duplicates. Binding the same control twice
        /// adds two records, and RemoveBindings() unbinds both.
        /// </summary>
        private List<Binding> bindings = new List<Binding>();


        /// <summary>
        /// The view is stored as given and is only searched later, so its children can still be
        /// inflated after construction.
        /// </summary>
        public BindingCollection(View view)
        {
            this.view = view;
        }


        public void Bind(View control, INotifyPropertyChanged dataContext, LambdaExpression property, IBindingAdapter bindingAdapter)
        {
            // The lambda body must be a plain member access such as () => vm.Title. Any other
            // shape, for example a method call, leaves memberExpression null, and the next line
            // throws NullReferenceException.
            var memberExpression = property.Body as MemberExpression;
            // Only the member name survives, so () => vm.Title binds the name "Title" on
            // dataContext. The object named inside the lambda is ignored in favour of the
            // dataContext argument.
            var propertyName = memberExpression.Member.Name;

            Bind(control, dataContext, propertyName, bindingAdapter);
        }

        /// <summary>
        /// Every name-based and lambda-based overload ends here, so the record stores only
        /// PropertyName, and RemoveBindings() unbinds it by that name.
        /// </summary>
        public void Bind(View control, INotifyPropertyChanged dataContext, string propertyName, IBindingAdapter bindingAdapter)
        {
            BindManager.Bind(control, dataContext, propertyName, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyName = propertyName });
        }

        public void Bind(int id, INotifyPropertyChanged dataContext, LambdaExpression property, IBindingAdapter bindingAdapter)
        {
            // FindViewById returns null for an unknown id, and that null is passed on as the
            // control without any check.
            var control = view.FindViewById(id);
            Bind(control, dataContext, property, bindingAdapter);
        }

        public void Bind(int id, INotifyPropertyChanged dataContext, string propertyName, IBindingAdapter bindingAdapter)
        {
            var control = view.FindViewById(id);
            Bind(control, dataContext, propertyName, bindingAdapter);
        }

        public void BindText(int id, INotifyPropertyChanged dataContext, Expression<Func<string>> property)
        {
            var control = view.FindViewById<TextView>(id);
            BindText(control, dataContext, property);
        }

        public void BindText(TextView control, INotifyPropertyChanged dataContext, Expression<Func<string>> property)
        {
            // The target lambda is built as an Expression.Property over a constant that holds this
            // control, with the get_Text accessor found by reflection. The adapter type given is
            // BindingAdapterTextView. The `as Activity` cast yields null when the view's context
            // is not an Activity.
            var bindingAdapter = BindingAdapterBase.Create(
                ((View)control).Context as Activity,
                control as TextView,
                Expression.Lambda<Func<string>>(
                    Expression.Property(Expression.Constant(control), typeof(TextView).GetRuntimeMethod("get_Text", new Type[0]))
                ),
                typeof(BindingAdapterTextView)
            );

            // This calls BindManager's expression overload, not the local name-based Bind, so the
            // record keeps the expression in PropertyString, and teardown unbinds by that
            // expression.
            BindManager.Bind(control, dataContext, property, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyString = property });
        }

        public void BindHint(int id, INotifyPropertyChanged dataContext, Expression<Func<string>> property)
        {
            var control = view.FindViewById<TextView>(id);
            BindHint(control, dataContext, property);
        }

        public void BindHint(TextView control, INotifyPropertyChanged dataContext, Expression<Func<string>> property)
        {
            // Same construction as BindText, except that the reflected accessor is get_Hint, so
            // the TextView's hint property is the target.
            var bindingAdapter = BindingAdapterBase.Create(
                ((View)control).Context as Activity,
                control as TextView,
                Expression.Lambda<Func<string>>(
                    Expression.Property(Expression.Constant(control), typeof(TextView).GetRuntimeMethod("get_Hint", new Type[0]))
                ),
                typeof(BindingAdapterTextView)
            );

            BindManager.Bind(control, dataContext, property, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyString = property });
        }

        public void BindHtml(int id, INotifyPropertyChanged dataContext, Expression<Func<string>> property)
        {
            var control = view.FindViewById<TextView>(id);
            BindHtml(control, dataContext, property);
        }

        public void BindHtml(TextView control, INotifyPropertyChanged dataContext, Expression<Func<string>> property)
        {
            // A one-way adapter whose action writes formatted text. No target expression is given,
            // and the control is reached through the closure instead.
            var bindingAdapter = BindingAdapterBase.OneWay<string>(((View)control).Context as Activity,
                v =>
                {
                    // A null value is skipped, so the control keeps whatever text it showed before
                    // instead of being cleared.
                    if (v != null)
                    {
                        control.TextFormatted = Utils.HtmlToTextFormatted(v);
                    }
                }
           );

            BindManager.Bind(control, dataContext, property, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyString = property });
        }

        public void BindVisibilityOn(int id, INotifyPropertyChanged dataContext, Expression<Func<bool>> property)
        {
            var control = view.FindViewById(id);
            BindVisibilityOn(control, dataContext, property);
        }


        public void BindVisibilityOn(View control, INotifyPropertyChanged dataContext, Expression<Func<bool>> property)
        {
            // The target is View.Visibility, read through get_Visibility. The converter casts the
            // bound value straight to bool and then maps it through Utils.BoolToViewStates, so a
            // null value would throw on the cast.
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                Expression.Lambda<Func<ViewStates>>(
                    Expression.Property(Expression.Constant(control), typeof(View).GetRuntimeMethod("get_Visibility", new Type[0]))
                ),
                typeof(BindingAdapterBase),
                v => Utils.BoolToViewStates((bool)v)
            );

            // The record stores the expression in PropertyBool, so RemoveBindings() unbinds it
            // through the bool-expression overload.
            BindManager.Bind(control, dataContext, property, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyBool = property });
        }

        public void BindVisibilityOn(int id, INotifyPropertyChanged dataContext, string propertyName, Func<object, bool> converter)
        {
            var control = view.FindViewById(id);
            BindVisibilityOn(control, dataContext, propertyName, converter);
        }

        /// <summary>
        /// Name-based variant for properties that are not bool. The caller's converter decides
        /// visibility from the raw value, for example v =&gt; ((int)v) &gt; 0 for a count.
        /// </summary>
        public void BindVisibilityOn(View control, INotifyPropertyChanged dataContext, string propertyName, Func<object, bool> converter)
        {
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                Expression.Lambda<Func<ViewStates>>(
                    Expression.Property(Expression.Constant(control), typeof(View).GetRuntimeMethod("get_Visibility", new Type[0]))
                ),
                typeof(BindingAdapterBase),
                v => Utils.BoolToViewStates(converter.Invoke(v))
            );

            BindManager.Bind(control, dataContext, propertyName, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyName = propertyName });
        }

        public void BindVisibilityOff(int id, INotifyPropertyChanged dataContext, string propertyName, Func<object, bool> converter)
        {
            var control = view.FindViewById(id);
            // The lookup and the adapter are built inline, because no View-taking overload exists
            // for this converter form of Off. A missing id therefore throws when control.Context
            // is read.
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                Expression.Lambda<Func<ViewStates>>(
                    Expression.Property(Expression.Constant(control), typeof(View).GetRuntimeMethod("get_Visibility", new Type[0]))
                ),
                typeof(BindingAdapterBase),
                v => Utils.BoolToViewStates(!converter.Invoke(v))
            );

            BindManager.Bind(control, dataContext, propertyName, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyName = propertyName });
        }

        public void BindVisibilityOff(int id, INotifyPropertyChanged dataContext, Expression<Func<bool>> property)
        {
            var control = view.FindViewById(id);
            BindVisibilityOff(control, dataContext, property);
        }

        public void BindVisibilityOff(View control, INotifyPropertyChanged dataContext, Expression<Func<bool>> property)
        {
            // Mirrors the expression form of BindVisibilityOn, except that the cast value is
            // negated: true is turned into BoolToViewStates(false).
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                Expression.Lambda<Func<ViewStates>>(
                    Expression.Property(Expression.Constant(control), typeof(View).GetRuntimeMethod("get_Visibility", new Type[0]))
                ),
                typeof(BindingAdapterBase),
                v => Utils.BoolToViewStates(!(bool)v)
            );

            BindManager.Bind(control, dataContext, property, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyBool = property });
        }

        public void BindEnabledOn(int id, INotifyPropertyChanged dataContext, Expression<Func<bool>> property)
        {
            var control = view.FindViewById(id);
            BindEnabledOn(control, dataContext, property);
        }

        public void BindEnabledOn(View control, INotifyPropertyChanged dataContext, Expression<Func<bool>> property)
        {
            // The target is View.Enabled, and the value passes through unchanged as a bool. There
            // is no BindEnabledOff, so the inverse has to come from the data context.
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                Expression.Lambda<Func<bool>>(
                    Expression.Property(Expression.Constant(control), typeof(View).GetRuntimeMethod("get_Enabled", new Type[0]))
                ),
                typeof(BindingAdapterBase),
                v => (bool)v
            );

            BindManager.Bind(control, dataContext, property, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyBool = property });
        }


        public void BindClick(int id, ICommand command, object parameter = null)
        {
            var control = view.FindViewById(id);
            BindClick(control, command, parameter);
        }

        public void BindClick(View control, ICommand command, object parameter = null)
        {
            // Only the command's Execute method is wrapped as an Action<object>. CanExecute is not
            // consulted here, and CanExecuteChanged is not observed.
            BindClick(control, command.Execute, parameter);
        }

        public void BindClick(int id, Action<object> action, object parameter = null)
        {
            var control = view.FindViewById(id);
            BindClick(control, action, parameter);
        }

        public void BindClick(View control, Action<object> action, object parameter = null)
        {
            // The parameter is captured once, at bind time, and every click passes that same
            // object.
            EventHandler handler = (sender, e) => { action(parameter); };

            // The handler instance is kept in the record because unsubscribing an event needs the
            // same delegate. A new lambda would not match, and the handler would stay attached.
            control.Click += handler;
            bindings.Add(new Binding() { Control = control, PropertyClickHandler = handler });
        }

        public void BindTouch(int id, ICommand command, object parameter = null)
        {
            var control = view.FindViewById(id);
            BindTouch(control, command, parameter);
        }

        public void BindTouch(View control, ICommand command, object parameter = null)
        {
            // Touch fires for every motion event, for example down, move and up, so the command
            // runs only on up, once per gesture. The handler does not set e.Handled.
            EventHandler<View.TouchEventArgs> handler = (sender, e) => { if (e.Event.ActionMasked == MotionEventActions.Up) command.Execute(parameter); };

            // As with clicks, the exact delegate is stored so that RemoveBindings() can take it
            // off the Touch event again.
            control.Touch += handler;
            bindings.Add(new Binding() { Control = control, PropertyTouchHandler = handler });
        }


        public void BindChecked(int id, INotifyPropertyChanged dataContext, Expression<Func<bool>> property)
        {
            var control = view.FindViewById<CheckBox>(id);
            BindChecked(control, dataContext, property);
        }

        public void BindChecked(CheckBox control, INotifyPropertyChanged dataContext, Expression<Func<bool>> property)
        {
            // The Checked getter is looked up on CompoundButton, the Android class that CheckBox
            // inherits and that declares Checked. The adapter type given is
            // BindingAdapterCheckBox.
            var bindingAdapter = BindingAdapterBase.Create(
                ((View)control).Context as Activity,
                control as CheckBox,
                Expression.Lambda<Func<bool>>(
                     Expression.Property(Expression.Constant(control), typeof(CompoundButton).GetRuntimeMethod("get_Checked", new Type[0]))
                ),
                typeof(BindingAdapterCheckBox)
            );

            BindManager.Bind(control, dataContext, property, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyBool = property });
        }

        public void BindImage(int id, INotifyPropertyChanged dataContext, string propertyName, Func<object, Bitmap> converter)
        {
            var control = view.FindViewById<ImageView>(id);
            BindImage(control, dataContext, propertyName, converter);
        }

        public void BindImage(ImageView control, INotifyPropertyChanged dataContext, string propertyName, Func<object, Bitmap> converter)
        {
            // No target expression is passed here. The adapter is given only its type,
            // BindingAdapterImageView, and the caller's converter from the raw property value to a
            // Bitmap.
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                typeof(BindingAdapterImageView),
                converter
            );

            BindManager.Bind(control, dataContext, propertyName, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyName = propertyName });
        }

        public void BindImageResource(int id, INotifyPropertyChanged dataContext, string propertyName, Func<object, object> converter)
        {
            var control = view.FindViewById<ImageView>(id);
            BindImageResource(control, dataContext, propertyName, converter);
        }

        public void BindImageResource(ImageView control, INotifyPropertyChanged dataContext, string propertyName, Func<object, object> converter)
        {
            // Same shape as BindImage, but with BindingAdapterImageViewResource and an
            // object-returning converter in place of a Bitmap converter.
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                typeof(BindingAdapterImageViewResource),
                converter
            );

            BindManager.Bind(control, dataContext, propertyName, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyName = propertyName });
        }

        public void BindTextColor(int id, INotifyPropertyChanged dataContext, Expression<Func<string>> property)
        {
            var control = view.FindViewById<TextView>(id);
            BindTextColor(control, dataContext, property);
        }

        public void BindTextColor(TextView control, INotifyPropertyChanged dataContext, Expression<Func<string>> property)
        {
            // The expression form passes no converter, so the bound string goes to
            // BindingAdapterTextColor as it is.
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                typeof(BindingAdapterTextColor)
            );

            BindManager.Bind(control, dataContext, property, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyString = property });
        }

        public void BindTextColor(int id, INotifyPropertyChanged dataContext, string propertyName, Func<object, string> converter)
        {
            var control = view.FindViewById<TextView>(id);
            BindTextColor(control, dataContext, propertyName, converter);
        }

        public void BindTextColor(TextView control, INotifyPropertyChanged dataContext, string propertyName, Func<object, string> converter)
        {
            // The name-based form takes a converter that turns the raw property value into the
            // string handed to BindingAdapterTextColor.
            var bindingAdapter = BindingAdapterBase.Create(
                control.Context as Activity,
                control,
                typeof(BindingAdapterTextColor),
                converter
            );

            BindManager.Bind(control, dataContext, propertyName, bindingAdapter);
            bindings.Add(new Binding() { Control = control, PropertyName = propertyName });
        }


        // Forms taking the data context's type, e.g. BindText(id, item, i => i.Name); each binds
        // by the property's name, like the string overloads above.

        public void Bind<T, V>(View control, T dataContext, Expression<Func<T, V>> property, Action<V> action) where T : INotifyPropertyChanged
        {
            // The typed selector is a LambdaExpression, so this resolves to the name-based Bind
            // above, and the record stores only the member name.
            Bind(control, dataContext, property, BindingAdapterBase.OneWay<V>(control.Context as Activity, action));
        }

        public void BindText<T>(int id, T dataContext, Expression<Func<T, string>> property) where T : INotifyPropertyChanged
        {
            var control = view.FindViewById<TextView>(id);
            // The target lambda is written directly as () => control.Text, instead of being built
            // with Expression.Property, and is used with BindingAdapterTextView.
            Bind(control, dataContext, property, BindingAdapterBase.Create(control.Context as Activity, control, () => control.Text, typeof(BindingAdapterTextView)));
        }

        public void BindHtml<T>(int id, T dataContext, Expression<Func<T, string>> property) where T : INotifyPropertyChanged
        {
            var control = view.FindViewById<TextView>(id);
            // The closure reproduces BindHtml's null check, so a null value leaves the current
            // text in place.
            Bind<T, string>(control, dataContext, property, v => { if (v != null) control.TextFormatted = Utils.HtmlToTextFormatted(v); });
        }

        public void BindVisibilityOn<T>(int id, T dataContext, Expression<Func<T, bool>> property) where T : INotifyPropertyChanged
        {
            // The cast throws InvalidCastException if the body is not a member access. The member
            // name is then passed on with a converter that casts the value to bool.
            BindVisibilityOn(id, dataContext, ((MemberExpression)property.Body).Member.Name, v => (bool)v);
        }

        public void BindEnabledOn<T>(int id, T dataContext, Expression<Func<T, bool>> property) where T : INotifyPropertyChanged
        {
            var control = view.FindViewById(id);
            // Takes the same path as BindText<T>. The target lambda reads control.Enabled, and the
            // value passes through as a bool.
            Bind(control, dataContext, property, BindingAdapterBase.Create(control.Context as Activity, control, () => control.Enabled, typeof(BindingAdapterBase), v => (bool)v));
        }

        public void BindImage<T, V>(int id, T dataContext, Expression<Func<T, V>> property, Func<object, Bitmap> converter) where T : INotifyPropertyChanged
        {
            BindImage(view.FindViewById<ImageView>(id), dataContext, property, converter);
        }

        public void BindImage<T, V>(ImageView control, T dataContext, Expression<Func<T, V>> property, Func<object, Bitmap> converter) where T : INotifyPropertyChanged
        {
            // V only allows selectors of any property type. Only the selector's member name is
            // used, so i => i.Photo binds "Photo" and the converter sees the raw value.
            BindImage(control, dataContext, ((MemberExpression)property.Body).Member.Name, converter);
        }

        public void BindImageResource<T, V>(int id, T dataContext, Expression<Func<T, V>> property, Func<object, object> converter) where T : INotifyPropertyChanged
        {
            // The member name is taken from the selector and the call goes to the id-and-name
            // overload, which does the view lookup.
            BindImageResource(id, dataContext, ((MemberExpression)property.Body).Member.Name, converter);
        }

        public void BindTextColor<T, V>(int id, T dataContext, Expression<Func<T, V>> property, Func<object, string> converter) where T : INotifyPropertyChanged
        {
            // Same reduction to the member name, forwarded to the id-and-name BindTextColor.
            BindTextColor(id, dataContext, ((MemberExpression)property.Body).Member.Name, converter);
        }


        public void BindPager<T, K>(int viewPagerId, T dataContext, int pageLayout, Action<BindingCollection, View, K> attach, Action<BindingCollection, View, K> detach) where T : IListViewModel<K>
        {
            var viewPager = view.FindViewById<ViewPager>(viewPagerId);
            BindPager(viewPager, dataContext, pageLayout, attach, detach);
        }

        public void BindPager<T, K>(ViewPager viewPager, T dataContext, int pageLayout, Action<BindingCollection, View, K> attach, Action<BindingCollection, View, K> detach) where T : IListViewModel<K>
        {
            var context = viewPager.Context as Activity;
            // Maps each live page view to its own nested collection. The Attach and Detach
            // closures capture it, so it lives as long as the adapter does.
            var collections = new Dictionary<View, BindingCollection>();

            // The adapter for the pager's Items binding is created separately from the
            // PagerAdapter that inflates pages from pageLayout.
            var bindingAdapter = BindingAdapterViewPager.Create(context, viewPager);
            var adapter = new PagerAdapter<T, K>(context, dataContext, pageLayout)
            {
                Attach = (v, i) =>
                {
                    // A view that is attached again replaces its earlier entry, so the caller's
                    // attach callback always receives a new, empty collection.
                    collections[v] = new BindingCollection(v);
                    attach(collections[v], v, i);
                },
                Detach = (v, i) =>
                {
                    BindingCollection collection = null;
                    // When no entry exists for the view, TryGetValue leaves collection null, and
                    // the detach callback receives null.
                    collections.TryGetValue(v, out collection);
                    detach(collection, v, i);
                    // The entry is dropped after detach has run, so the callback can still release
                    // bindings through the collection it is given.
                    collections.Remove(v);
                }
            };

            // The pager gets its PagerAdapter before the Items binding is registered.
            viewPager.Adapter = adapter;

            // The pager binds to the fixed property name "Items" of the list view model.
            // RemoveBindings() on this collection unbinds only that binding and does not reach the
            // nested page collections.
            BindManager.Bind(viewPager, dataContext, "Items", bindingAdapter);
            bindings.Add(new Binding() { Control = viewPager, PropertyName = "Items" });
        }


        public void RemoveBindings(object control)
        {
            // A null control matches nothing and returns at once.
            if (control == null) return;

            // Matching uses Equals on the stored control, and only the first matching record is
            // taken, even when the control was bound several times.
            var binding = bindings.FirstOrDefault(x => x.Control != null && x.Control.Equals(control));
            if (binding != null)
            {
                // The record is removed from the list only. BindManager.UnBind is not called, no
                // handler is unsubscribed, and a later RemoveBindings() no longer sees this
                // record.
                bindings.Remove(binding);
            }
        }

        public void RemoveBindings()
        {
            // A record can carry a name, an expression or a handler, and each non-null field is
            // undone through its matching BindManager.UnBind overload or event.
            foreach (var binding in bindings)
            {
                // Name-based records, including the pager's "Items", are unbound by the control
                // and the name.
                if (!string.IsNullOrEmpty(binding.PropertyName))
                {
                    BindManager.UnBind(binding.Control, binding.PropertyName);
                }
                if (binding.PropertyString != null)
                {
                    BindManager.UnBind(binding.Control, binding.PropertyString);
                }
                if (binding.PropertyBool != null)
                {
                    BindManager.UnBind(binding.Control, binding.PropertyBool);
                }
                // Click and touch records always come from View-taking BindClick and BindTouch, so
                // the cast back to View holds.
                if (binding.PropertyClickHandler != null)
                {
                    ((View)binding.Control).Click -= binding.PropertyClickHandler;
                }
                if (binding.PropertyTouchHandler != null)
                {
                    ((View)binding.Control).Touch -= binding.PropertyTouchHandler;
                }
            }

            // The list is cleared only after the loop, because removing items while enumerating a
            // List would throw.
            bindings.Clear();
        }


        /// <summary>
        /// A single binding record. Every Add in this class sets Control plus exactly one of the
        /// other fields, and that field tells RemoveBindings() how to undo it.
        /// </summary>
        private class Binding
        {
            /// <summary>
            /// Typed as object and compared with Equals in RemoveBindings(object). Every record
            /// added here holds a View.
            /// </summary>
            public object Control;
            /// <summary>
            /// Set by name-based and lambda-based binds, and by the pager's fixed "Items" binding.
            /// </summary>
            public string PropertyName;
            /// <summary>
            /// Holds the string selector used by BindText, BindHint, BindHtml and the expression
            /// form of BindTextColor.
            /// </summary>
            public Expression<Func<string>> PropertyString;
            /// <summary>
            /// Holds the bool selector used by the visibility, enabled and checked binds.
            /// </summary>
            public Expression<Func<bool>> PropertyBool;
            /// <summary>
            /// The exact delegate added to View.Click, kept so that it can be removed.
            /// </summary>
            public EventHandler PropertyClickHandler;
            /// <summary>
            /// The exact delegate added to View.Touch, kept so that it can be removed.
            /// </summary>
            public EventHandler<View.TouchEventArgs> PropertyTouchHandler;
        }
    }
}
