/*
 * Holds one troubleshooting entry: its question type, question and answer. Disposal releases
 * nothing.
 */
using GALVEFEN.MobileFramework.MVVM;


namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class TroubleShootingViewModelItem : ListViewModelItem
	{
	
		public string QuestionType { get; set; }
		public string Question { get; set; }
		public string Answer { get; set; }


		protected override void Dispose (bool disposing)
		{
		}
	}
}
