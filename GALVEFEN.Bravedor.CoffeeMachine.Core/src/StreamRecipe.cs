/*
 * A recipe entry from the stream feed that turns its semicolon-separated MachineData into a
 * Recipe. ToRecipe splits the string, parses five of its fields as enum values, and fills the
 * recipe from those values, the title, the description and the app-wide recipe type list held by
 * AppContext. Any failure is thrown as an exception for the caller to report.
 */
using GALVEFEN.MobileFramework.MVVM;
using System;
using System.Linq;
using System.Text;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class StreamRecipe : ListViewModelItem
    {
        public string ImageURL { get; set; }
        public byte[] ImageData { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Instructions { get; set; }
        public string Ingradients { get; set; }
        public string MachineData { get; set; }

        public Recipe ToRecipe()
        {
            // Get recipe data
            if (this.MachineData == null) throw new Exception(BravedorResources.GetString("Error_RecipeData"));

            // Fields by index: 0 recipe type, 1 not read, 2 coffee quantity, 3 milk quantity, 4
            // temperature, 5 water quantity; any fields after the sixth are ignored.
            var recipeData = this.MachineData.Split(';');
            // Requiring six fields keeps indexes 0 to 5 in range; for example "a;b;c" splits into
            // three fields and throws here.
            if (recipeData.Length < 6) throw new Exception(BravedorResources.GetString("Error_RecipeParameters"));

            // Enum.Parse is case-sensitive and throws on a name that is not a member; a numeric
            // string such as "2" is accepted as the underlying value.
            RecipeTypeEnum recipeType = (RecipeTypeEnum)Enum.Parse(typeof(RecipeTypeEnum), recipeData[0]);
            CoffeeQuantity coffeeQuantity = (CoffeeQuantity)Enum.Parse(typeof(CoffeeQuantity), recipeData[2]);
            MilkQuantity milkQuantity = (MilkQuantity)Enum.Parse(typeof(MilkQuantity), recipeData[3]);
            CoffeeTemperature temperature = (CoffeeTemperature)Enum.Parse(typeof(CoffeeTemperature), recipeData[4]);
            WaterQuantity waterQuantity = (WaterQuantity)Enum.Parse(typeof(WaterQuantity), recipeData[5]);

            var recipe = new Recipe()
                {
                    ProductID = this.Title,
                    RecipeType = AppContext.Instance.RecipeTypes.FirstOrDefault(rt => rt.RecipeTypeID == recipeType),
                    RecipeTypeID = recipeType,
                    CapsuleID = RecipeType.Find(AppContext.Instance.RecipeTypes, recipeType).DefaultCapsuleID,
                    Name = this.Title,
                    HowToPrepareDescription = this.Description,
                    CoffeeQuantity = coffeeQuantity,
                    MilkQuantity = milkQuantity,
                    CoffeeTemperature = temperature,
                    WaterQuantity = waterQuantity,
                };
            
            return recipe;
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
