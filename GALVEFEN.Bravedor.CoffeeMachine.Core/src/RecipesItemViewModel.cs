namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	using GALVEFEN.MobileFramework.MVVM;

	public class RecipesItemViewModel : ListViewModelItem
	{
		/// <summary>
		/// Gets or sets the recipe.
		/// </summary>
		/// <value>
		/// The recipe.
		/// </value>
		public Recipe Recipe { get; set; }

		/// <summary>
		/// The backing field name differs from the property; the change notification uses
		/// "SwipeShowBrew", which is the name bindings must use.
		/// </summary>
		private bool _SwipeShowAction;
		public bool SwipeShowBrew
		{
			get
			{
				return _SwipeShowAction;
			}
			set
			{
				ChangeProperty<bool>(ref _SwipeShowAction, value, "SwipeShowBrew");
			}
		}

		/// <summary>
		/// Construye una instancia de <see cref="RecipesItemViewModel"/>.
		/// </summary>
		/// <param name="recipe">The recipe.</param>
		public RecipesItemViewModel(Recipe recipe)
		{
			this.Recipe = recipe;
			// Every item starts with its brew swipe action hidden.
			SwipeShowBrew = false;
		}

		/// <summary>
		/// Disposes the data context.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		}
	}
}
