/*
 * Reflection-based binding between a view model property and a target view object. A Create
 * factory builds the adapter type through its parameterless constructor, and Initialize resolves
 * the target property by name. Model changes are then applied on the UI thread: the changed
 * view-model property is read and written, converted if needed, to that target property. View
 * changes are written back into the view model. OneWay instead hands each changed value to a
 * callback.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Linq.Expressions;
using GALVEFEN.MobileFramework.MVVM;
using Android.App;

namespace GALVEFEN.MobileFramework.Android
{
	public class BindingAdapterBase : GALVEFEN.MobileFramework.MVVM.BindingAdapter
	{
		/// <summary>
		/// Null when no target property name was given or the view type has no public property of
		/// that name; model changes then only log a message.
		/// </summary>
		private PropertyInfo dependecyPropertyInfo;
		private object targetView;
		protected Activity activity;
		protected Func<object,object> valueConverterFromModel;
		protected Func<object,object> valueConverterFromView;

		#region BindingAdapter base implemenation

		#region static and init methods
			
		public static IBindingAdapter OneWay<T>(Activity activity, Action<T> action)
		{
			return new OneWayBindingAdapter<T>(activity, action);
		}

		/// <summary>
		/// Create a definition of binding between target view (dependenctTargetProperty) and
		/// view model property.
		/// </summary>
		/// <param name="adapterType">Type of BindingAdapterBase-derived class. This type must have default constructor</param>
		/// <param name="activationArgs">Activation arguments to allow BindingAdapterBase-derived classes to configure itself</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static BindingAdapterBase Create<T>(Activity activity, object targetView, Expression<System.Func<T>> dependencyTargetProperty, Type adapterType,
			Func<object,object> valueConverterFromModel = null, object activationArgs = null)
		{
			// The lambda body must be a member access; for () => label.Text the name is "Text".
			// Any other body makes this throw.
			var dependencyTargetPropertyName = ((dependencyTargetProperty.Body as MemberExpression).Member).Name;
			// adapterType must derive from BindingAdapterBase and have a parameterless
			// constructor, or this throws.
			var result = (BindingAdapterBase)Activator.CreateInstance(adapterType);
			if (result == null)
				throw new Exception("Cannot create instance for BindingAdapter of type <" + adapterType.Name + ">");

			result.Initialize(activity, targetView, dependencyTargetPropertyName, valueConverterFromModel, activationArgs);
			return result;
		}


		public static BindingAdapterBase Create(Activity activity, object targetView, Type adapterType,
			Func<object,object> valueConverter = null, object activationArgs = null)
		{
			var result = (BindingAdapterBase)Activator.CreateInstance(adapterType);
			if (result == null)
				throw new Exception("Cannot create instance for BindingAdapter of type <" + adapterType.Name + ">");

			result.Initialize(activity, targetView, null, valueConverter, activationArgs);
			return result;
		}

		protected virtual void Initialize(Activity activity, object targetView, string dependencyTargetPropertyName,
			Func<object,object> valueConverterFromModel = null, object activationArgs = null)
		{
			this.targetView = targetView;
			this.activity = activity;
			this.valueConverterFromModel = valueConverterFromModel;
			var type = targetView.GetType();
			if (dependencyTargetPropertyName != null)
				dependecyPropertyInfo = type.GetProperty(dependencyTargetPropertyName);
		}

		#endregion

		protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
		{
			activity.RunOnUiThread(new System.Action(() =>
			{
				try
				{
					// check if this is setter property
					if(dependecyPropertyInfo != null && !dependecyPropertyInfo.CanWrite)
					{
						Console.WriteLine("BindingAdapterBase.OnModelChange: Dependency propertry [{0}] is not writeable ", e.PropertyName);
					}
					// handle case where dependend property are property on target, i.e. it is a property 
					//  get/set) on the target object
					else if( dependecyPropertyInfo != null)
					{
						// get property of view model
						var value = GetViewModelPropertyValue<object>(e.PropertyName);

						// if valueConverterFromModel != null than we need to use it
						if( valueConverterFromModel != null) 
						{
							// A supplied converter takes priority, and its result is written
							// without any type check.
							var convertedValue = valueConverterFromModel(value);

							this.dependecyPropertyInfo.SetValue(targetView, convertedValue);
						}
						else
						{
							// Without a converter, the source type is the declared type of the
							// changed view-model property.
							var type1 = this.GetViewModelPropertyType(e.PropertyName);
							if( type1 == dependecyPropertyInfo.PropertyType)
							{
								this.dependecyPropertyInfo.SetValue(targetView, value);
							}
							else
							{
								// The types differ, so the source type's TypeDescriptor converter
								// is used: an int property with value 5 bound to a string Text
								// property is written as "5". Types with no such conversion throw
								// and are logged below.
								var bindingConverter = System.ComponentModel.TypeDescriptor.GetConverter(type1);
								var value2 = bindingConverter.ConvertTo(value, dependecyPropertyInfo.PropertyType);
								this.dependecyPropertyInfo.SetValue(targetView, value2);

							}
						}
					}
					else
					{
						Console.WriteLine("BindingAdapterBase.OnModelChange: Dependency propertry of target view is null for [{0}]", e.PropertyName);
					}
				}
				catch (Exception ex)
				{
					// Any reflection, conversion or setter failure ends here as a console message;
					// the target keeps its old value.
					Console.WriteLine("BindingAdapterBase.OnModelChange: property [{0}] exception [{1}]", propertyName, ex);
				}
			}));
		}

		protected override void OnViewChange(Object data, String propertyName)
		{
			try
			{
				// The view-model property is found by propertyName; a missing property or a data
				// value of the wrong type throws and is logged.
				UpdateViewModelProperty(propertyName, data);
			}
			catch (Exception ex)
			{
				Console.WriteLine("BindingAdapterBase.OnViewChange: property [{0}] exception [{1}]", propertyName, ex);
			}
		}

		#endregion

		#region helpers

		protected System.Type GetViewModelPropertyType(string propertyName)
		{
			// Throws NullReferenceException when the view model has no public property of this
			// name.
			return this.viewModel.GetType().GetProperty(propertyName).PropertyType;
		}

		protected T GetViewModelPropertyValue<T>(string propertyName)
		{
			return (T)this.viewModel.GetType().GetProperty(propertyName).GetValue(viewModel);
		}

		protected void UpdateViewModelProperty(string propertyName, object data)
		{
			var prop = this.viewModel.GetType().GetProperty(propertyName);
			// Read-only view-model properties are skipped silently.
			if (prop.CanWrite)
			{
				prop.SetValue(viewModel, data);
			}
		}

		protected T GetTargetView<T>()
		{
			// Throws InvalidCastException if the target is not a T.
			return (T)targetView;
		}
		#endregion

		#region OneWayBindingDapter

		private class OneWayBindingAdapter<T> : GALVEFEN.MobileFramework.MVVM.BindingAdapter
		{
			Action<T> handler;
			private Activity activity;

			public OneWayBindingAdapter(Activity activity, Action<T> handler)
			{
				this.activity = activity;
				this.handler = handler;
			}

			protected override void OnModelChange(object sender, PropertyChangedEventArgs e)
			{
				// The changed property is read and cast to T on the UI thread; unlike the base
				// class, no exception is caught here.
				activity.RunOnUiThread(new System.Action(() =>
				{
					var value = (T)viewModel.GetType().GetProperty(e.PropertyName).GetValue(viewModel);
					handler(value);
				}));
			}
			/// <summary>
			/// One-way only: view changes are ignored.
			/// </summary>
			protected override void OnViewChange(Object data, String propertyName)
			{
			}
		}

		#endregion
	}
}
