namespace com.bravedor.tallato
{
	/// <summary>
	/// App-wide display settings.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// Font weights, passed to ApplyFont as ints.
		/// </summary>
		public enum FontInfo
		{
			LightFontWeight = 300,
			RegFontWeight = 500
		}
	}
}
