namespace GALVEFEN.Bravedor.Common
{
	/// <summary>
	/// A Parameter class that contain method Name and its value
	/// </summary>
	public class Parameter
	{
		
		/// <summary>
		/// The name of method
		/// </summary>
		/// <value>The name of the method.</value>
		public string Name { get; set; }

		/// <summary>
		/// The value for that method
		/// </summary>
		/// <value>The value.</value>
		public object Value { get; set; }
	}
}
