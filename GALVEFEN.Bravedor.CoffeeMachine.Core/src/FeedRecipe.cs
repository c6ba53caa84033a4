/*
 * Holds one recipe entry from a remote feed as a list item and turns it into a machine Recipe.
 * ImageData raises a change notification when it is replaced, so a list showing the item updates
 * once its picture arrives later. ToRecipe splits MachineData on semicolons and parses fields 0,
 * 2, 3, 4 and 5 by enum name; field 1 is not read.
 */
using System;
using System.Linq;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class FeedRecipe : ListViewModelItem
	{
		public string ImageURL { get; set; }
		
		private byte[] _ImageData;
		public byte[] ImageData
		{
			get { return _ImageData; }

			set
			{
				// Arrays are compared by reference, so setting the same array again raises no
				// notification, while a new array with equal content still does.
				if (_ImageData == value)
					return;
				
				_ImageData = value; NotifyPropertyChanged(); 
			}
		}

		public string Title { get; set; }
		public string Description { get; set; }
		public string Instructions { get; set; }
		public string Ingradients { get; set; }
		public string MachineData { get; set; }
		public string VideoData { get; set; }

		public Recipe ToRecipe()
		{
			if (MachineData == null)
				throw new Exception(BravedorResources.GetString("Error_RecipeData"));

			var machineDataFields = MachineData.Split(';');

			// Index 5 is read below, so at least six fields are needed; a value with only four
			// semicolons yields five fields and is rejected here.
			if (machineDataFields.Length < 6)
				throw new Exception(BravedorResources.GetString("Error_RecipeParameters"));

			// Enum.Parse throws on a name it does not know, so a bad field ends the conversion
			// with an exception rather than a default value.
			var recipeType = (RecipeTypeEnum) Enum.Parse(typeof(RecipeTypeEnum), machineDataFields[0]);
			var coffeeQuantity = (CoffeeQuantity) Enum.Parse(typeof(CoffeeQuantity), machineDataFields[2]);
			var milkQuantity = (MilkQuantity)Enum.Parse(typeof(MilkQuantity), machineDataFields[3]);
			var coffeeTemperature = (CoffeeTemperature)Enum.Parse(typeof(CoffeeTemperature), machineDataFields[4]);
			var waterQuantity = (WaterQuantity)Enum.Parse(typeof(WaterQuantity), machineDataFields[5]);

			return new Recipe
			{
				ProductID = Title,
				RecipeType = AppContext.Instance.RecipeTypes.FirstOrDefault(rt => rt.RecipeTypeID == recipeType),
				RecipeTypeID = recipeType,
				CapsuleID = Bravedor.CoffeeMachine.Core.RecipeType.Find(AppContext.Instance.RecipeTypes, recipeType).DefaultCapsuleID,
				Name = Title,
				HowToPrepareDescription = Description,
				CoffeeQuantity = coffeeQuantity,
				MilkQuantity = milkQuantity,
				CoffeeTemperature = coffeeTemperature,
				WaterQuantity = waterQuantity
			};
		}

		protected override void Dispose(bool disposing)
		{

        }
    }
}
