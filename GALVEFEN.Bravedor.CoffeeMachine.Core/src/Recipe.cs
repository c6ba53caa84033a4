/*
 * Models a stored drink recipe and turns its chosen levels into numeric settings. The constructor
 * builds four per-instance lookup tables, keyed by recipe type and level, for coffee amount, milk
 * amount, temperature and water amount, then sets each level to Normal. The Get...Value methods
 * and the CountLevels... properties read those tables through the attached RecipeType object's
 * RecipeTypeID, not the recipe's own RecipeTypeID field. RecipeType must therefore be assigned
 * first, normally by SetRelatedObjects. GetStandardRecipes builds the two default espresso recipes
 * and links their related objects the same way.
 */
using GALVEFEN.MobileFramework.Data;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// The Table attribute maps the class to the "Recipe" table.
    /// </summary>
    [Table("Recipe")]
    public class Recipe : DataObject<Recipe>
    {
        #region Fields

        private int _RecipeID;
        private string _ProductID;
        private RecipeTypeEnum _RecipeTypeID;
        private string _Name;
        private string _CapsuleID;
        private CoffeeQuantity _CoffeeQuantity;
        private MilkQuantity _MilkQuantity;
        private WaterQuantity _WaterQuantity;
        private CoffeeTemperature _CoffeeTemperature;
        private string _HowToPrepareDescription;
        private bool _IsEditedByUser;
        private bool _IsFavorite;
        private DateTime? _LastBrewingTime;
        private DateTime? _LastSearchingTime;
        #endregion

        #region Internal properties

        /// <summary>
        /// Each row pairs a recipe type and a coffee level with the number that
        /// GetCoffeeQuantityValue returns for that pair. The milk, temperature and water row
        /// classes below have the same shape.
        /// </summary>
        class CoffeeQuantityValue
        {
            public RecipeTypeEnum RecipeTypeID;
            public CoffeeQuantity Quantity;
            public uint Value;
            public CoffeeQuantityValue(RecipeTypeEnum recipeTypeID, CoffeeQuantity quantity, uint value)
            {
                RecipeTypeID = recipeTypeID;
                Quantity = quantity;
                Value = value;
            }
        }

        class MilkQuantityValue
        {
            public RecipeTypeEnum RecipeTypeID;
            public MilkQuantity Quantity;
            public uint Value;
            public MilkQuantityValue(RecipeTypeEnum recipeTypeID, MilkQuantity quantity, uint value)
            {
                RecipeTypeID = recipeTypeID;
                Quantity = quantity;
                Value = value;
            }
        }

        class CoffeeTemperatureValue
        {
            public RecipeTypeEnum RecipeTypeID;
            public CoffeeTemperature Temperature;
            public uint Value;
            public CoffeeTemperatureValue(RecipeTypeEnum recipeTypeID, CoffeeTemperature temperature, uint value)
            {
                RecipeTypeID = recipeTypeID;
                Temperature = temperature;
                Value = value;
            }
        }

        class WaterQuantityValue
        {
            public RecipeTypeEnum RecipeTypeID;
            public WaterQuantity Quantity;
            public uint Value;
            public WaterQuantityValue(RecipeTypeEnum recipeTypeID, WaterQuantity quantity, uint value)
            {
                RecipeTypeID = recipeTypeID;
                Quantity = quantity;
                Value = value;
            }
        }

        #endregion

        #region Products

        /// <summary>
        /// These strings are stored in ProductID. Only the espresso and espresso lungo values are
        /// used by GetStandardRecipes here.
        /// </summary>
        public const string ProductEspresso = "ESPRESSO";
        public const string ProductEspressoLungo = "ESPRESSO_LUNGO";
        public const string ProductCappuccino = "CAPPUCCINO";
        public const string ProductLatteMacchiato = "LATTE_MACCHIATO";
        public const string ProductHotWater = "HOT_WATER";
        public const string ProductHotMilk = "HOT_MILK";

        #endregion

        #region Public properties

        /// <summary>
        /// The key is marked auto-increment. Clone leaves it at its default, so a copy carries no
        /// identity of its own.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int RecipeID { get { return _RecipeID; } set{ ChangeProperty(ref _RecipeID, value);}}
        public string ProductID { get { return _ProductID; } set{ ChangeProperty(ref _ProductID, value);}}
        public RecipeTypeEnum RecipeTypeID { get { return _RecipeTypeID; } set{ ChangeProperty(ref _RecipeTypeID, value);}}
        public string Name { get { return _Name; } set{ ChangeProperty(ref _Name, value);}}
        public string CapsuleID { get { return _CapsuleID; } set{ ChangeProperty(ref _CapsuleID, value);}}
        public CoffeeQuantity CoffeeQuantity { get { return _CoffeeQuantity; } set{ ChangeProperty(ref _CoffeeQuantity, value);}}
        public MilkQuantity MilkQuantity { get { return _MilkQuantity; } set{ ChangeProperty(ref _MilkQuantity, value);}}
        public WaterQuantity WaterQuantity { get { return _WaterQuantity; } set{ ChangeProperty(ref _WaterQuantity, value);}}
        public CoffeeTemperature CoffeeTemperature { get { return _CoffeeTemperature; } set{ ChangeProperty(ref _CoffeeTemperature, value);}}
        public string HowToPrepareDescription { get { return _HowToPrepareDescription; } set{ ChangeProperty(ref _HowToPrepareDescription, value);}}
        public bool IsEditedByUser { get { return _IsEditedByUser; } set{ ChangeProperty(ref _IsEditedByUser, value);}}
        public bool IsFavorite { get { return _IsFavorite; } set{ ChangeProperty(ref _IsFavorite, value);}}
        /// <summary>
        /// Both timestamps are nullable, and Clone copies neither of them, so a copy starts with
        /// both null.
        /// </summary>
        public DateTime? LastBrewingTime { get { return _LastBrewingTime; } set { ChangeProperty(ref _LastBrewingTime, value); } }
        public DateTime? LastSearchingTime { get { return _LastSearchingTime; } set { ChangeProperty(ref _LastSearchingTime, value); } }

        /// <summary>
        /// Despite the name, this yields the coffee levels offered for the attached recipe type,
        /// not a count. The query is lazy, so RecipeType is read each time it is enumerated.
        /// Espresso gives five levels, VeryRistretto through VeryLungo. HotWater and HotMilk give
        /// an empty sequence.
        /// </summary>
        public IEnumerable<CoffeeQuantity> CountLevelsCofeeByRecipeId
        {
            get
            {
                return CoffeeQuantities
                    .Where(x => x.RecipeTypeID == RecipeType.RecipeTypeID)
                    .Select(x => x.Quantity);
            }
        }

        /// <summary>
        /// Only Cappuccino, LatteMacchiato and HotMilk have milk rows, so both espresso types yield
        /// an empty sequence.
        /// </summary>
        public IEnumerable<MilkQuantity> CountLevelsMilkByRecipeId
        {
            get
            {
                return MilkQuantities
                    .Where(x => x.RecipeTypeID == RecipeType.RecipeTypeID)
                    .Select(x => x.Quantity);
            }
        }

        /// <summary>
        /// HotWater yields only three levels, Minus3, Normal and Plus3. Every other type with rows
        /// yields five.
        /// </summary>
        public IEnumerable<CoffeeTemperature> CountLevelsTemperatureByRecipeId
        {
            get
            {
                return CoffeeTemperatures
                    .Where(x => x.RecipeTypeID == RecipeType.RecipeTypeID)
                    .Select(x => x.Temperature);
            }
        }

        /// <summary>
        /// Only HotWater has water rows. Every other type yields nothing.
        /// </summary>
        public IEnumerable<WaterQuantity> CountLevelsWaterByRecipeId
        {
            get
            {
                return WaterQuantities
                    .Where(x => x.RecipeTypeID == RecipeType.RecipeTypeID)
                    .Select(x => x.Quantity);
            }
        }

        #endregion

        #region Public Related Objects

        /// <summary>
        /// This is the in-memory link that every level lookup keys on. SetRelatedObjects fills it
        /// from RecipeTypeID.
        /// </summary>
        [Ignore]
        public RecipeType RecipeType { get; set; }

        /// <summary>
        /// SetRelatedObjects resolves this from CapsuleID.
        /// </summary>
        [Ignore]
        public Capsule Capsule { get; set; }

        #endregion

        #region Constructor

        public Recipe()
        {
            // Each of the four coffee recipe types has five levels. For example, Espresso Normal
            // maps to 22 and EspressoLungo Normal maps to 87. HotMilk and HotWater have no rows
            // here, so GetCoffeeQuantityValue gives 0 for them.
            CoffeeQuantities = new List<CoffeeQuantityValue>
			{
                new CoffeeQuantityValue(RecipeTypeEnum.Espresso, CoffeeQuantity.VeryRistretto, 12),
                new CoffeeQuantityValue(RecipeTypeEnum.Espresso, CoffeeQuantity.Ristretto, 17),
                new CoffeeQuantityValue(RecipeTypeEnum.Espresso, CoffeeQuantity.Normal, 22),
                new CoffeeQuantityValue(RecipeTypeEnum.Espresso, CoffeeQuantity.Lungo, 27),
                new CoffeeQuantityValue(RecipeTypeEnum.Espresso, CoffeeQuantity.VeryLungo, 32),

                new CoffeeQuantityValue(RecipeTypeEnum.EspressoLungo, CoffeeQuantity.VeryRistretto, 74),
                new CoffeeQuantityValue(RecipeTypeEnum.EspressoLungo, CoffeeQuantity.Ristretto, 80),
                new CoffeeQuantityValue(RecipeTypeEnum.EspressoLungo, CoffeeQuantity.Normal, 87),
                new CoffeeQuantityValue(RecipeTypeEnum.EspressoLungo, CoffeeQuantity.Lungo, 94),
                new CoffeeQuantityValue(RecipeTypeEnum.EspressoLungo, CoffeeQuantity.VeryLungo, 100),

                new CoffeeQuantityValue(RecipeTypeEnum.Cappuccino, CoffeeQuantity.VeryRistretto, 10),
                new CoffeeQuantityValue(RecipeTypeEnum.Cappuccino, CoffeeQuantity.Ristretto, 15),
                new CoffeeQuantityValue(RecipeTypeEnum.Cappuccino, CoffeeQuantity.Normal, 20),
                new CoffeeQuantityValue(RecipeTypeEnum.Cappuccino, CoffeeQuantity.Lungo, 25),
                new CoffeeQuantityValue(RecipeTypeEnum.Cappuccino, CoffeeQuantity.VeryLungo, 30),

                new CoffeeQuantityValue(RecipeTypeEnum.LatteMacchiato, CoffeeQuantity.VeryRistretto, 10),
                new CoffeeQuantityValue(RecipeTypeEnum.LatteMacchiato, CoffeeQuantity.Ristretto, 15),
                new CoffeeQuantityValue(RecipeTypeEnum.LatteMacchiato, CoffeeQuantity.Normal, 20),
                new CoffeeQuantityValue(RecipeTypeEnum.LatteMacchiato, CoffeeQuantity.Lungo, 25),
                new CoffeeQuantityValue(RecipeTypeEnum.LatteMacchiato, CoffeeQuantity.VeryLungo, 30)
			};

            // Cappuccino and LatteMacchiato share the values 1, 4, 8, 16 and 20. HotMilk collapses
            // its outer levels: LessLess and Less both give 17, and More and MoreMore both give
            // 22, so only three distinct values result.
            MilkQuantities = new List<MilkQuantityValue>
			{
                new MilkQuantityValue(RecipeTypeEnum.Cappuccino, MilkQuantity.LessLess, 1),
                new MilkQuantityValue(RecipeTypeEnum.Cappuccino, MilkQuantity.Less, 4),
                new MilkQuantityValue(RecipeTypeEnum.Cappuccino, MilkQuantity.Normal, 8),
                new MilkQuantityValue(RecipeTypeEnum.Cappuccino, MilkQuantity.More, 16),
                new MilkQuantityValue(RecipeTypeEnum.Cappuccino, MilkQuantity.MoreMore, 20),

                new MilkQuantityValue(RecipeTypeEnum.LatteMacchiato, MilkQuantity.LessLess, 1),
                new MilkQuantityValue(RecipeTypeEnum.LatteMacchiato, MilkQuantity.Less, 4),
                new MilkQuantityValue(RecipeTypeEnum.LatteMacchiato, MilkQuantity.Normal, 8),
                new MilkQuantityValue(RecipeTypeEnum.LatteMacchiato, MilkQuantity.More, 16),
                new MilkQuantityValue(RecipeTypeEnum.LatteMacchiato, MilkQuantity.MoreMore, 20),

                new MilkQuantityValue(RecipeTypeEnum.HotMilk, MilkQuantity.LessLess, 17),
                new MilkQuantityValue(RecipeTypeEnum.HotMilk, MilkQuantity.Less, 17),
                new MilkQuantityValue(RecipeTypeEnum.HotMilk, MilkQuantity.Normal, 20),
                new MilkQuantityValue(RecipeTypeEnum.HotMilk, MilkQuantity.More, 22),
                new MilkQuantityValue(RecipeTypeEnum.HotMilk, MilkQuantity.MoreMore, 22)
			};

            // The three milk drinks share 72, 72, 74, 76 and 76. HotWater has no MinusMinus or
            // PlusPlus row, so those two levels give 0 for it.
            CoffeeTemperatures = new List<CoffeeTemperatureValue>
			{
                new CoffeeTemperatureValue(RecipeTypeEnum.Espresso, CoffeeTemperature.MinusMinus, 91),
                new CoffeeTemperatureValue(RecipeTypeEnum.Espresso, CoffeeTemperature.Minus3, 94),
                new CoffeeTemperatureValue(RecipeTypeEnum.Espresso, CoffeeTemperature.Normal, 97),
                new CoffeeTemperatureValue(RecipeTypeEnum.Espresso, CoffeeTemperature.Plus3, 99),
                new CoffeeTemperatureValue(RecipeTypeEnum.Espresso, CoffeeTemperature.PlusPlus, 101),

                new CoffeeTemperatureValue(RecipeTypeEnum.EspressoLungo, CoffeeTemperature.MinusMinus, 89),
                new CoffeeTemperatureValue(RecipeTypeEnum.EspressoLungo, CoffeeTemperature.Minus3, 92),
                new CoffeeTemperatureValue(RecipeTypeEnum.EspressoLungo, CoffeeTemperature.Normal, 95),
                new CoffeeTemperatureValue(RecipeTypeEnum.EspressoLungo, CoffeeTemperature.Plus3, 97),
                new CoffeeTemperatureValue(RecipeTypeEnum.EspressoLungo, CoffeeTemperature.PlusPlus, 99),

                new CoffeeTemperatureValue(RecipeTypeEnum.HotMilk, CoffeeTemperature.MinusMinus, 72),
                new CoffeeTemperatureValue(RecipeTypeEnum.HotMilk, CoffeeTemperature.Minus3, 72),
                new CoffeeTemperatureValue(RecipeTypeEnum.HotMilk, CoffeeTemperature.Normal, 74),
                new CoffeeTemperatureValue(RecipeTypeEnum.HotMilk, CoffeeTemperature.Plus3, 76),
                new CoffeeTemperatureValue(RecipeTypeEnum.HotMilk, CoffeeTemperature.PlusPlus, 76),

                new CoffeeTemperatureValue(RecipeTypeEnum.HotWater, CoffeeTemperature.Minus3, 85),
                new CoffeeTemperatureValue(RecipeTypeEnum.HotWater, CoffeeTemperature.Normal, 95),
                new CoffeeTemperatureValue(RecipeTypeEnum.HotWater, CoffeeTemperature.Plus3, 99),

                new CoffeeTemperatureValue(RecipeTypeEnum.Cappuccino, CoffeeTemperature.MinusMinus, 72),
                new CoffeeTemperatureValue(RecipeTypeEnum.Cappuccino, CoffeeTemperature.Minus3, 72),
                new CoffeeTemperatureValue(RecipeTypeEnum.Cappuccino, CoffeeTemperature.Normal, 74),
                new CoffeeTemperatureValue(RecipeTypeEnum.Cappuccino, CoffeeTemperature.Plus3, 76),
                new CoffeeTemperatureValue(RecipeTypeEnum.Cappuccino, CoffeeTemperature.PlusPlus, 76),

                new CoffeeTemperatureValue(RecipeTypeEnum.LatteMacchiato, CoffeeTemperature.MinusMinus, 72),
                new CoffeeTemperatureValue(RecipeTypeEnum.LatteMacchiato, CoffeeTemperature.Minus3, 72),
                new CoffeeTemperatureValue(RecipeTypeEnum.LatteMacchiato, CoffeeTemperature.Normal, 74),
                new CoffeeTemperatureValue(RecipeTypeEnum.LatteMacchiato, CoffeeTemperature.Plus3, 76),
                new CoffeeTemperatureValue(RecipeTypeEnum.LatteMacchiato, CoffeeTemperature.PlusPlus, 76)
			};

            // HotWater is the only type with water rows: Less is 30, Normal is 40 and More is 45.
            WaterQuantities = new List<WaterQuantityValue>
			{
                new WaterQuantityValue(RecipeTypeEnum.HotWater, WaterQuantity.Less, 30),
                new WaterQuantityValue(RecipeTypeEnum.HotWater, WaterQuantity.Normal, 40),
                new WaterQuantityValue(RecipeTypeEnum.HotWater, WaterQuantity.More, 45),
			};

            // Every type has a Normal row in each table it appears in, so a fresh recipe already
            // resolves. A new Espresso gives coffee 22 and temperature 97, with milk and water at
            // 0.
            CoffeeQuantity = CoffeeQuantity.Normal;
            CoffeeTemperature = CoffeeTemperature.Normal;
            MilkQuantity = MilkQuantity.Normal;
            WaterQuantity = WaterQuantity.Normal;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the settings and text into a new instance that builds its own tables. RecipeType
        /// and Capsule are shared references, not copies. RecipeID and both timestamps are not
        /// carried over.
        /// </summary>
        public Recipe Clone()
        {
            return new Recipe()
            {
                Capsule = Capsule,
                CapsuleID = CapsuleID,
                CoffeeQuantity = CoffeeQuantity, 
                CoffeeTemperature = CoffeeTemperature, 
                HowToPrepareDescription = HowToPrepareDescription,
                IsEditedByUser = IsEditedByUser, 
                IsFavorite =  IsFavorite,
                MilkQuantity = MilkQuantity, 
                Name = Name, 
                ProductID = ProductID, 
                RecipeType = RecipeType, 
                RecipeTypeID = RecipeTypeID,
                WaterQuantity = WaterQuantity
            };
        }

        /// <summary>
        /// The explicit cast to object makes the call bind to the base lookup that takes a key
        /// object.
        /// </summary>
        public static Task<Recipe> GetAsync(IDatabase database, Int32 recipeID)
        {
            return DataObject<Recipe>.GetAsync(database, (object)recipeID);
        }

        /// <summary>
        /// Builds unsaved espresso and espresso lungo recipes with localized names and preparation
        /// text. Each takes its recipe type's default capsule, and then its related objects are
        /// linked.
        /// </summary>
        public static List<Recipe> GetStandardRecipes(List<RecipeType> recipeTypes, List<Capsule> capsules)
        {
            List<Recipe> list = new List<Recipe>();
            list.Add(new Recipe
            {
                ProductID = ProductEspresso, 
                Name = BravedorResources.GetString("RecipeEspresso_Name"),
                RecipeTypeID = RecipeTypeEnum.Espresso, 
                HowToPrepareDescription = BravedorResources.GetString("RecipeEspresso_HowTo")
            });
            list.Add(new Recipe
            {
                ProductID = ProductEspressoLungo, 
                Name = BravedorResources.GetString("RecipeBrewed_Name"), 
                RecipeTypeID = RecipeTypeEnum.EspressoLungo, 
                HowToPrepareDescription = BravedorResources.GetString("RecipeEspressoLungo_HowTo")
            });
            // CapsuleID has to be set before SetRelatedObjects runs, because that method finds
            // each Capsule by CapsuleID.
            foreach (Recipe recipe in list)
            {
                recipe.CapsuleID = RecipeType.Find(recipeTypes, recipe.RecipeTypeID).DefaultCapsuleID;
            }
            SetRelatedObjects(list, recipeTypes, capsules);
            return list;
        }

        /// <summary>
        /// Resolves each recipe's RecipeType and Capsule objects from its stored IDs. It needs to
        /// run on recipes loaded from the table before any level lookup, because the lookups read
        /// RecipeType.
        /// </summary>
        public static void SetRelatedObjects(List<Recipe> list, List<RecipeType> recipeTypes, List<Capsule> capsules)
        {
            foreach (Recipe recipe in list)
            {
                recipe.RecipeType = RecipeType.Find(recipeTypes, recipe.RecipeTypeID);
                recipe.Capsule = Core.Capsule.Find(capsules, recipe.CapsuleID);
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Returns the first row matching the attached type and the current coffee level. For
        /// example, Cappuccino with Lungo gives 25. No table value is zero, so 0 unambiguously
        /// means there is no row, as for HotWater.
        /// </summary>
        public uint GetCoffeeQuantityValue()
        {
            uint result = 0;
            CoffeeQuantityValue value = CoffeeQuantities.FirstOrDefault(x => x.RecipeTypeID == RecipeType.RecipeTypeID && x.Quantity == CoffeeQuantity);
            if (value != null)
            {
                result = value.Value;
            }
            return result;
        }

        /// <summary>
        /// For example, HotMilk with LessLess gives 17, while either espresso type gives 0 because
        /// it has no milk rows.
        /// </summary>
        public uint GetMilkQuantityValue()
        {
            uint result = 0;
            MilkQuantityValue value = MilkQuantities.FirstOrDefault(x => x.RecipeTypeID == RecipeType.RecipeTypeID && x.Quantity == MilkQuantity);
            if (value != null)
            {
                result = value.Value;
            }
            return result;
        }

        /// <summary>
        /// For example, Espresso with Plus3 gives 99, while HotWater with MinusMinus gives 0
        /// because that pair is missing from the table.
        /// </summary>
        public uint GetCoffeeTemperatureValue()
        {
            uint result = 0;
            CoffeeTemperatureValue value = CoffeeTemperatures.FirstOrDefault(x => x.RecipeTypeID == RecipeType.RecipeTypeID && x.Temperature == CoffeeTemperature);
            if (value != null)
            {
                result = value.Value;
            }
            return result;
        }

        /// <summary>
        /// For example, HotWater with Normal gives 40. Every other type gives 0.
        /// </summary>
        public uint GetWaterQuantityValue()
        {
            uint result = 0;
            WaterQuantityValue value = WaterQuantities.FirstOrDefault(x => x.RecipeTypeID == RecipeType.RecipeTypeID && x.Quantity == WaterQuantity);
            if (value != null)
            {
                result = value.Value;
            }
            return result;
        }

        /// <summary>
        /// These lists are assigned only in the constructor, so each instance, clones included,
        /// holds its own copy of the lookup tables.
        /// </summary>
        private readonly List<CoffeeQuantityValue> CoffeeQuantities;
        private readonly List<MilkQuantityValue> MilkQuantities;
        private readonly List<CoffeeTemperatureValue> CoffeeTemperatures;
        private readonly List<WaterQuantityValue> WaterQuantities;

        #endregion

    }
}
