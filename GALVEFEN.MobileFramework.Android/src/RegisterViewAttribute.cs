using System;

namespace GALVEFEN.MobileFramework.Android
{
	/// <summary>
	/// Names the view model a view is registered for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RegisterViewAttribute : Attribute
	{
		public string Name { get; set; }
	}
}
