using GALVEFEN.MobileFramework.Services;
using System;

namespace GALVEFEN.MobileFramework.Navigation
{
	/// <summary>
	/// Interfaces that implements a service to allow register all ViewModels with corresponding View
	/// </summary>
	public interface IViewModelLocator : IService
	{
		/// <summary>
		/// Register the View in this object, to help the MVVM pattern
		/// </summary>
		/// <param name="t"></param>
		/// <param name="provider"></param>
		void RegisterProvider(Type t, IViewModelProvider provider);

		/// <summary>
		/// Register the specialized object in this object, to help the MVVM pattern
		/// </summary>
		/// <param name="provider"></param>
		void RegisterProvider<T>(IViewModelProviderSpecialized<T> provider);

		/// <summary>
		/// Allows to return a specialized instance of DataModel corresponding with T type
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		T GetViewModel<T>();

		/// <summary>
		/// Create an instance o DataModel object
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		object GetViewModel(Type t);
	}
}
