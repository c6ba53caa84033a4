/*
 * Wraps one news item for a detail page. The bar title starts as the localized "NavBar_StreamNews"
 * text and is then replaced by the item's own title.
 */
using System.Text;
using GALVEFEN.MobileFramework;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class StreamNewsViewModel : BaseViewModel
	{
		public StreamNews News
		{
			get;
			private set;
		}

		#region Constructors

		public StreamNewsViewModel(StreamNews news)
			: base(
				BravedorResources.GetString("NavBar_StreamNews")
				, "back"
				, "back"
				, null
				, true
			)
		{
			News = news;
			this.NavigationBar.Title = news.Title;
		}

		#endregion
	}
}
