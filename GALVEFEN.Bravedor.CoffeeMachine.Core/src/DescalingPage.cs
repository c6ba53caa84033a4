/*
 * Holds one page of a descaling or rinse walkthrough: a page number plus flags for whether the
 * page shows the buy, start, rinse and close actions. All values come from the constructor, and
 * the properties only return them.
 */
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.Common;
using GALVEFEN.MobileFramework.Services;


namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class DescalingPage : BaseObject
	{
		private int _PageID;
		public int PageID
		{
			get { return _PageID; }
			set { }
		}

		private bool _StartVisible;
		public bool StartVisible
		{
			get { return _StartVisible; }
			set { }
		}

		private bool _BuyVisible;
		public bool BuyVisible
		{
			get
			{
				return _BuyVisible;
			}
			set { }
		}

		private bool _RinseVisible;
		public bool RinseVisible
		{
			get
			{
				return _RinseVisible;
			}
			set { }
		}

		private bool _CloseVisible;
		public bool CloseVisible
		{
			get
			{
				return _CloseVisible;
			}
			set { }
		}

		/// <summary>
		/// The argument order puts buyVisible before startVisible, which callers must match.
		/// </summary>
		public DescalingPage(int pageID, bool buyVisible, bool startVisible, bool rinseVisible, bool closeVisible)
		{
			_PageID = pageID;
			_StartVisible = startVisible;
			_BuyVisible = buyVisible;
			_RinseVisible = rinseVisible;
			_CloseVisible = closeVisible;
		}
	}
}
