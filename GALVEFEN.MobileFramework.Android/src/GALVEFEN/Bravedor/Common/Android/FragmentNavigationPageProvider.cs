/*
 * Creates navigation pages by making a new fragment of type T through its parameterless
 * constructor on every request, ignoring name and arguments. GetPageBase forwards to GetPage and
 * returns the same page as the base interface.
 */
using System;
using System.Collections.Generic;

using GALVEFEN.MobileFramework.Navigation;
using Android.Support.V4.App;

namespace GALVEFEN.Bravedor.Common.Android
{
	public class FragmentNavigationPageProvider<T,K> : INavigationPageProviderSpecialized<K>
	where T : Fragment, INavigationPageSpecialized<K>
	{
		public INavigationPage GetPageBase(string name, IDictionary<string, string> arguments)
		{
			return GetPage(name, arguments);
		}

		public INavigationPageSpecialized<K> GetPage(string name, IDictionary<string, string> arguments)
		{
			return Activator.CreateInstance<T>();
		}
	}
}
