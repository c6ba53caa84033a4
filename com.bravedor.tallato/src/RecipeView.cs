/*
 * Shows one coffee recipe in an Android fragment and wires its widgets to two view models:
 * RecipeViewModel for the recipe, capsule choice, brewing and scheduling, and RecipeEditViewModel
 * for the editable coffee, milk, temperature and water levels. ApplyBindings does all the work in
 * one pass: it sets fonts, takes both view models from the general view model, binds text, images,
 * clicks and visibility, and sets up a capsule pager that stays in step with the selected capsule
 * in both directions. Each of the four level attributes is drawn as a row of coloured segments
 * that the private helpers build once and then recolour whenever the selected measure changes.
 * Picking a time in the schedule dialog sends it to the recipe view model as a command argument.
 */
using System;

using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Support.V4.View;

using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using System.Linq.Expressions;
using Com.Android.Datetimepicker.Time;
using Android.Support.V4.App;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Bindings;
using Android.Graphics;
using String = System.String;

namespace com.bravedor.tallato
{
  /// <summary>
  /// Fragment view whose layout is Subview_Recipe and whose root view model is
  /// RecipeGeneralViewModel; the two public fields below are sub-models taken from it during
  /// ApplyBindings.
  /// </summary>
  public class RecipeView : BaseView<RecipeGeneralViewModel>
  {
    /// <summary>
    /// Null until ApplyBindings assigns it; every binding lambda in this class reads it when it
    /// runs, not when it is created.
    /// </summary>
    public RecipeViewModel RecipeViewModel;
    public RecipeEditViewModel RecipeEditViewModel;

    /// <summary>
    /// Getter side of the two ShowScheduleTimePicker adapters; the setter side calls
    /// ShowScheduleTimePicker instead of writing this property.
    /// </summary>
    public bool ScheduleTimerPickerVisible { get; set; } = false;
    public bool DeleteRecipeButtonVisible { get; set; } = false;

    public RecipeView() : base(Resource.Layout.Subview_Recipe){}

    /// <summary>
    /// Constructor used when the Android runtime creates the managed peer; it ignores the JNI
    /// handle arguments and inflates the same layout as the default constructor. PreserveAttribute
    /// keeps the members from being removed by the Xamarin linker.
    /// </summary>
    [PreserveAttribute(AllMembers = true)]
    public RecipeView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer): base(Resource.Layout.Subview_Recipe){}

    /// <summary>
    /// Runs the base bindings first, then takes the sub view models, because every binding below
    /// reads RecipeViewModel or RecipeEditViewModel. The level containers must be built before the
    /// measure bindings, whose callbacks recolour children that initLevelContainer added.
    /// </summary>
    protected override void ApplyBindings()
    {
      base.ApplyBindings();

      // The number passed to ApplyFont is a font weight: 700 for titles, values and buttons, 300
      // for descriptive text.
      this.ApplyFont(Resource.Id.textViewRecipeName, 700);
      this.ApplyFont(Resource.Id.textViewHowRecipeIsPreparedDescription, 300);
      this.ApplyFont(Resource.Id.buttonBrew, 700);
      this.ApplyFont(Resource.Id.buttonSave, 700);

      this.ApplyFont(Resource.Id.textViewCoffeeMachine, 300);
      this.ApplyFont(Resource.Id.textViewMilkQuantity, 300);
      this.ApplyFont(Resource.Id.textViewCoffeeTemperature, 300);
      this.ApplyFont(Resource.Id.textViewWaterQuantity, 300);


      this.ApplyFont(Resource.Id.textViewCoffeeMachineTitle, 700);
      this.ApplyFont(Resource.Id.textViewCoffeeMachineValue, 700);
      this.ApplyFont(Resource.Id.textViewMilkQuantityTitle, 700);
      this.ApplyFont(Resource.Id.textViewMilkQuantityValue, 700);
      this.ApplyFont(Resource.Id.textViewCoffeeTemperatureTitle, 700);
      this.ApplyFont(Resource.Id.textViewCoffeeTemperatureValue, 700);
      this.ApplyFont(Resource.Id.textViewWaterQuantityTitle, 700);
      this.ApplyFont(Resource.Id.textViewWaterQuantityValue, 700);

      this.ApplyFont(Resource.Id.textViewHowToPrepareRecipeTitle, 700);
      this.ApplyFont(Resource.Id.textViewEditRecipeTitle, 700);

  
      // Must come before any binding in this method, since the bindings take these fields as their
      // source objects.
      RecipeViewModel = ViewModel.RecipesGeneralViewModel;
      RecipeEditViewModel = ViewModel.RecipeEdit;

      // The image follows the recipe's RecipeTypeID property, and the converter casts the raw
      // value to RecipeTypeEnum to pick the high resolution drawable.
      Bindings.BindImage(GetView().FindViewById<ImageView>(Resource.Id.imageRecipe),
        RecipeViewModel.Recipe,
        "RecipeTypeID",
        (x) => Utils.GetRecipeImageHighRes((RecipeTypeEnum)x, Activity.Resources));

      // One-way binding on ProductID: the standard recipe layout and the schedule/delete row are
      // shown only when the id is exactly "ESPRESSO". Any other value, including null, sets them
      // to Gone, so they take no space in the layout.
      BindManager.Bind(
        null,
        RecipeViewModel.Recipe,
        () => RecipeViewModel.Recipe.ProductID,
        BindingAdapterBase.OneWay<String>(Activity, (id) => 
        {
          // Display how to prepare recipe depending on recipe.
          GetView().FindViewById<RelativeLayout>(Resource.Id.layoutStandardRecipe)
            .Visibility = id == "ESPRESSO" ? ViewStates.Visible : ViewStates.Gone;

          GetView().FindViewById<LinearLayout>(Resource.Id.layoutScheduleDeleteRecipe)
            .Visibility = id == "ESPRESSO" ? ViewStates.Visible : ViewStates.Gone;
        }));

      Bindings.BindText(Resource.Id.textViewHowRecipeIsPreparedDescription,
        RecipeViewModel.Recipe,
        () => RecipeViewModel.Recipe.HowToPrepareDescription);



      Bindings.BindClick(Resource.Id.buttonPreviousCapsule, RecipeViewModel.CommandPreviousCapsule);
      Bindings.BindClick(Resource.Id.buttonNextCapsule, RecipeViewModel.CommandNextCapsule);

      Bindings.BindClick(Resource.Id.groupCoffeeMachine, RecipeViewModel.CommandEditHowToPrepare);
      Bindings.BindClick(Resource.Id.imageButtonHowToPrepareRecipe, RecipeViewModel.CommandInfo);

      // The previous and next capsule buttons follow IsCapsuleMin and IsCapsuleMax, so each
      // arrow's visibility tracks whether the selection is at that end of the list.
      Bindings.BindVisibilityOff(Resource.Id.buttonPreviousCapsule, RecipeViewModel, () => RecipeViewModel.IsCapsuleMin);
      Bindings.BindVisibilityOff(Resource.Id.buttonNextCapsule, RecipeViewModel, () => RecipeViewModel.IsCapsuleMax);

      Bindings.BindVisibilityOn(Resource.Id.buttonDeleteRecipe, RecipeEditViewModel, () => RecipeEditViewModel.ShowDeleteRecipe);
      Bindings.BindEnabledOn(Resource.Id.buttonBrew, RecipeViewModel, () => RecipeViewModel.BrewEnabled);

      Bindings.Bind(GetView(), ViewModel, "ShowScheduleTimePicker",
        BindingAdapterBase.Create<bool>(Activity, this, () => ScheduleTimerPickerVisible, typeof(BindingAdapterBase), (v) => this.ShowScheduleTimePicker((bool)v)));

      #region capsulebinding
      var capsulePager = GetView().FindViewById<ViewPager>(Resource.Id.capsulePager);

      // Builds one Subview_CapsuleImage page for each Capsule in RecipeViewModel; the first lambda
      // binds a page when it is created, and the second removes that page's sub-bindings when it
      // is torn down.
      Bindings.BindPager<RecipeViewModel, Capsule>(capsulePager,
        RecipeViewModel,
        Resource.Layout.Subview_CapsuleImage,
        (SubBindings, v, i) =>
        {
          SubBindings.BindText(v.FindViewById<TextView>(Resource.Id.textViewCapsuleRecipeName), i, () => i.Name);
          // The CapsuleID converter returns no image when the id is not a string, so a page
          // without an id shows an empty image view instead of failing the cast.
          SubBindings.BindImage(v.FindViewById<ImageView>(Resource.Id.imageViewCapsuleRecipe), i, "CapsuleID", (obj) =>
          {
            var str = obj as string;
            if (str == null) return null;
            return Utils.GetCapsuleImage(str,Activity.Resources);
          });
          // Every page's button runs the same CommandDiscover, whatever capsule that page shows.
          SubBindings.BindClick(v.FindViewById(Resource.Id.imageButtonCapsule), (o) =>
          {
            RecipeViewModel.CommandDiscover.TryExecuteCommand();
          });
          BaseView<RecipeGeneralViewModel>.ApplyFont(v, Resource.Id.textViewCapsuleRecipeName, 300);
          BaseView<RecipeGeneralViewModel>.ApplyFont(v, Resource.Id.imageButtonCapsule, 700);
        },
        (SubBindings, v, i) => { SubBindings.RemoveBindings(); });

      // View model to pager direction: when Capsule changes, the pager scrolls with animation to
      // that capsule's index in Items.
      BindManager.Bind(null, RecipeViewModel, () => RecipeViewModel.Capsule, BindingAdapterBase.OneWay<Capsule>(Activity, (cap) =>
      {
        var capPos = RecipeViewModel.Items.IndexOf(cap);
        capsulePager.SetCurrentItem(capPos, true);
      }));

      // Pager to view model direction: a swipe sends the capsule at the new position to
      // CommandSetCapsule, so the selection and the visible page stay in step.
      capsulePager.PageSelected += (o, e) =>
      {
        var cap = RecipeViewModel.Items[e.Position];
        RecipeViewModel.CommandSetCapsule.TryExecuteCommand(cap);
      };
      // Sets the first page without animation after both handlers are attached, so the pager opens
      // on the capsule the view model already holds.
      var startPos = RecipeViewModel.Items.IndexOf(RecipeViewModel.Capsule);
      capsulePager.SetCurrentItem(startPos, false); 
      #endregion


      // Each attribute row is visible only while the recipe type requires that ingredient or
      // setting; the binding source is the RecipeType object, so these rows follow its change
      // notifications.
      Bindings.BindVisibilityOn(Resource.Id.containerAttributeLevelCoffee, RecipeEditViewModel.Recipe.RecipeType, () => RecipeEditViewModel.Recipe.RecipeType.RequiresCoffee);
      Bindings.BindVisibilityOn(Resource.Id.containerAttributeLevelMilk, RecipeEditViewModel.Recipe.RecipeType, () => RecipeEditViewModel.Recipe.RecipeType.RequiresMilk);
      Bindings.BindVisibilityOn(Resource.Id.containerAttributeLevelTemperature, RecipeEditViewModel.Recipe.RecipeType, () => RecipeEditViewModel.Recipe.RecipeType.RequiresCoffeeTemperature);
      Bindings.BindVisibilityOn(Resource.Id.containerAttributeLevelWater, RecipeEditViewModel.Recipe.RecipeType, () => RecipeEditViewModel.Recipe.RecipeType.RequiresWater);

      Bindings.BindClick(Resource.Id.imageButtonCoffeeMachineLeft, RecipeEditViewModel.CommandPreviousCoffee);
      Bindings.BindClick(Resource.Id.imageButtonCoffeeMachineRight, RecipeEditViewModel.CommandNextCoffee);
      Bindings.BindClick(Resource.Id.imageButtonMilkQuantityLeft, RecipeEditViewModel.CommandPreviousMilk);
      Bindings.BindClick(Resource.Id.imageButtonMilkQuantityRight, RecipeEditViewModel.CommandNextMilk);
      Bindings.BindClick(Resource.Id.imageButtonCoffeeTemperatureLeft, RecipeEditViewModel.CommandPreviousTemperature);
      Bindings.BindClick(Resource.Id.imageButtonCoffeeTemperatureRight, RecipeEditViewModel.CommandNextTemperature);
      Bindings.BindClick(Resource.Id.imageButtonWaterQuantityLeft, RecipeEditViewModel.CommandPreviousWater);
      Bindings.BindClick(Resource.Id.imageButtonWaterQuantityRight, RecipeEditViewModel.CommandNextWater);

      Bindings.BindClick(Resource.Id.buttonBrew, RecipeEditViewModel.CommandBrew);
      Bindings.BindClick(Resource.Id.buttonSave, RecipeEditViewModel.CommandSave);
      Bindings.BindClick(Resource.Id.buttonSchedule, RecipeViewModel.ShotScheduleTimePicker);
      Bindings.BindClick(Resource.Id.buttonDeleteRecipe, RecipeEditViewModel.CommandDelete);

      Bindings.BindClick(Resource.Id.imageButtonHowToPrepareRecipeCoffeeLevel, RecipeEditViewModel.CommandCoffeeInfo);
      Bindings.BindClick(Resource.Id.imageButtonHowToPrepareRecipeMilkLevel, RecipeEditViewModel.CommandMilkInfo);
      Bindings.BindClick(Resource.Id.imageButtonHowToPrepareRecipeWaterLevel, RecipeEditViewModel.CommandWaterInfo);
      Bindings.BindClick(Resource.Id.imageButtonHowToPrepareRecipeTemperatureLevel, RecipeEditViewModel.CommandTemperatureInfo);

      // Looked up once here and captured by the measure callbacks below, which swap their bitmaps
      // on each change.
      var imageCoffeLevel = GetView().FindViewById<ImageView>(Resource.Id.imageViewHowToPrepareRecipeCoffeeValue);
      var imageMilkLevel = GetView().FindViewById<ImageView>(Resource.Id.imageViewHowToPrepareRecipeMilkValue);
      var imageTemperatureLevel = GetView().FindViewById<ImageView>(Resource.Id.imageViewHowToPrepareRecipeTemperatureValue);
      var imageWaterLevel = GetView().FindViewById<ImageView>(Resource.Id.imageViewHowToPrepareRecipeWaterValue);


      // Initial images come from the current SelectedValue, before any selection change fires.
      imageCoffeLevel.SetImageBitmap(Utils.GetCoffeeQuantityImage(RecipeEditViewModel.CoffeeQuantities.SelectedValue, Activity.Resources));
      imageMilkLevel.SetImageBitmap(Utils.GetMilkQuantityImage(RecipeEditViewModel.MilkQuantities.SelectedValue, Activity.Resources));
      imageTemperatureLevel.SetImageBitmap(Utils.GetCoffeeTemperatureImage(RecipeEditViewModel.CoffeeTemperatures.SelectedValue, Activity.Resources));
      imageWaterLevel.SetImageBitmap(Utils.GetWaterQuantityImage(RecipeEditViewModel.WaterQuantities.SelectedValue, Activity.Resources));


      // GetViewById returns the inner LinearLayout that holds the segments; it is cleared first so
      // that running ApplyBindings again does not add segments twice.
      var containerCoffee = GetViewById(Resource.Id.containerAttributeLevelCoffee);
      containerCoffee.RemoveAllViews();
      initLevelContainer(containerCoffee, RecipeEditViewModel.CountLevelCoffee, RecipeEditViewModel.CountLevelCoffee);

      var containerMilk = GetViewById(Resource.Id.containerAttributeLevelMilk);
      containerMilk.RemoveAllViews();
      initLevelContainer(containerMilk, RecipeEditViewModel.CountLevelMilk, RecipeEditViewModel.CountLevelMilk);

      var containerTemperature = GetViewById(Resource.Id.containerAttributeLevelTemperature);
      containerTemperature.RemoveAllViews();
      initLevelContainer(containerTemperature, RecipeEditViewModel.CountLevelTemperature, RecipeEditViewModel.CountLevelTemperature);

      var containerWater = GetViewById(Resource.Id.containerAttributeLevelWater);
      containerWater.RemoveAllViews();
      initLevelContainer(containerWater, RecipeEditViewModel.CountLevelWater, RecipeEditViewModel.CountLevelWater);

      //CoffeeQuantity
      BindManager.Bind(null, RecipeEditViewModel.CoffeeQuantities, () => RecipeEditViewModel.CoffeeQuantities.SelectedItem,
        BindingAdapterBase.OneWay<MeasureItem<CoffeeQuantity>>(Activity, (qty) =>
        {
          // Level index to colour up to: the position of SelectedItem in Items when one is
          // selected, otherwise SelectedValue cast to int. For example, with five items and the
          // third selected, currQty is 2.
          var currQty = RecipeEditViewModel.CoffeeQuantities.SelectedItem == null ?
          (int)RecipeEditViewModel.CoffeeQuantities.SelectedValue : RecipeEditViewModel.CoffeeQuantities.Items.IndexOf(RecipeEditViewModel.CoffeeQuantities.SelectedItem);

          // Only containers with at least two segments are recoloured, and the images are only
          // swapped inside this check.
          if (containerCoffee.ChildCount > 1)
          {
            updateLevel(containerCoffee, currQty, RecipeEditViewModel.CountLevelCoffee);
            // Espresso uses the coffee quantity image; every other product uses the brewed
            // quantity image for the same value.
            if (RecipeEditViewModel.Recipe.ProductID == "ESPRESSO")
            {
              imageCoffeLevel.SetImageBitmap(Utils.GetCoffeeQuantityImage(RecipeEditViewModel.CoffeeQuantities.SelectedValue, Activity.Resources));
            }
            else
            {
              imageCoffeLevel.SetImageBitmap(Utils.GetCoffeeBrewedQuantityImage(RecipeEditViewModel.CoffeeQuantities.SelectedValue, Activity.Resources));
            }
          }
        })
      );

      //MilkQuantity
      BindManager.Bind(null, RecipeEditViewModel.MilkQuantities, () => RecipeEditViewModel.MilkQuantities.SelectedItem,
        BindingAdapterBase.OneWay<MeasureItem<MilkQuantity>>(Activity, (qty) =>
        {
          var currQty = RecipeEditViewModel.MilkQuantities.SelectedItem == null ?
          (int)RecipeEditViewModel.MilkQuantities.SelectedValue : RecipeEditViewModel.MilkQuantities.Items.IndexOf(RecipeEditViewModel.MilkQuantities.SelectedItem);

          if (containerMilk.ChildCount > 1)
          {
            updateLevel(containerMilk, currQty, RecipeEditViewModel.CountLevelMilk);
            imageMilkLevel.SetImageBitmap(Utils.GetMilkQuantityImage(RecipeEditViewModel.MilkQuantities.SelectedValue, Activity.Resources));
          }
        })
      );

      //CoffeeTemperature
      BindManager.Bind(null, RecipeEditViewModel.CoffeeTemperatures, () => RecipeEditViewModel.CoffeeTemperatures.SelectedItem,
        BindingAdapterBase.OneWay<MeasureItem<CoffeeTemperature>>(Activity, (qty) =>
        {
          var currQty = RecipeEditViewModel.CoffeeTemperatures.SelectedItem == null ?
          (int)RecipeEditViewModel.CoffeeTemperatures.SelectedValue : RecipeEditViewModel.CoffeeTemperatures.Items.IndexOf(RecipeEditViewModel.CoffeeTemperatures.SelectedItem);

          if (containerTemperature.ChildCount > 1)
          {
            updateLevel(containerTemperature, currQty, RecipeEditViewModel.CountLevelTemperature);
            imageTemperatureLevel.SetImageBitmap(Utils.GetCoffeeTemperatureImage(RecipeEditViewModel.CoffeeTemperatures.SelectedValue, Activity.Resources));
          }
        })
      );

      //WaterQuantity
      BindManager.Bind(null, RecipeEditViewModel.WaterQuantities, () => RecipeEditViewModel.WaterQuantities.SelectedItem,
        BindingAdapterBase.OneWay<MeasureItem<WaterQuantity>>(Activity, (qty) =>
        {
          var currQty = RecipeEditViewModel.WaterQuantities.SelectedItem == null ?
          (int)RecipeEditViewModel.WaterQuantities.SelectedValue : RecipeEditViewModel.WaterQuantities.Items.IndexOf(RecipeEditViewModel.WaterQuantities.SelectedItem);

          if (containerWater.ChildCount > 1)
          {
            updateLevel(containerWater, currQty, RecipeEditViewModel.CountLevelWater);
            imageWaterLevel.SetImageBitmap(Utils.GetWaterQuantityImage(RecipeEditViewModel.WaterQuantities.SelectedValue, Activity.Resources));
          }
        })
      );

      Bindings.Bind(GetView(), RecipeViewModel, "ShowScheduleTimePicker", BindingAdapterBase.Create<bool>(Activity, this, () => this.ScheduleTimerPickerVisible, typeof(BindingAdapterBase), (v) => this.ShowScheduleTimePicker((bool)v)));
    }

    /// <summary>
    /// Opens the radial time picker only when show is true; a chosen time is passed to
    /// CommandScheduleRecipeExtended. A false value does nothing, and the method returns true in
    /// both cases.
    /// </summary>
    bool ShowScheduleTimePicker(bool show)
    {
      if (show)
      {
        RadialTimePickerDialogCustom.NewWithAlarmTime(at =>
        {
          RecipeViewModel.CommandScheduleRecipeExtended.TryExecuteCommand(at);
        }).Show(FragmentManager, null);
      }

      return true;
    }

    /// <summary>
    /// Walks a fixed layout path: the view with the given id, its child 1, that child's child 1 (a
    /// RelativeLayout), then its child 0. If the layout tree has a different shape, the casts
    /// throw.
    /// </summary>
    private LinearLayout GetViewById(int nameView)
    {
      return (LinearLayout) ((ViewGroup) (RelativeLayout) ((ViewGroup) (LinearLayout) ((ViewGroup) GetView().FindViewById<LinearLayout>(nameView)).GetChildAt(1)).GetChildAt(1)).GetChildAt(0);
    }

    /// <summary>
    /// Adds level segments of equal weight, each 13 pixels high with 1 pixel side margins and a
    /// light gray background. With five segments, index 2 is the middle one; with three, index 1
    /// is. That middle segment becomes a taller transparent holder with a gray separator image.
    /// </summary>
    private void initLevelContainer(LinearLayout containerView, int level, int maxLevel)
    {
      for (var i = 0; i < level; i++)
      {
        var mLayout = new LinearLayout(Activity);
        mLayout.Orientation = Orientation.Horizontal;
        var paramsForLayout = new LinearLayout.LayoutParams(0, 13);

        paramsForLayout.Weight = 1.0f;
        paramsForLayout.RightMargin = 1;
        paramsForLayout.LeftMargin = 1;
        mLayout.LayoutParameters = paramsForLayout;

        mLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.gray_light));
        containerView.AddView(mLayout);

        // Only rows of 5 or 3 segments get a centre marker; rows of other lengths are plain
        // segments.
        if ((level == 5 && i == 2) || (level == 3 && i == 1))
        {
          modifyParamLayoutForCenterView(mLayout);
          addCenterImageViewToView(mLayout, true);
        }
      }
    }

    /// <summary>
    /// Colours segments 0 through levelUpdate black and the rest light gray, so the container needs
    /// at least maxLevel children. For example, with maxLevel 5 and levelUpdate 2, segments 0 to 2
    /// are black and 3 to 4 gray, and the centre separator is dark. A levelUpdate of -1 leaves
    /// every segment gray.
    /// </summary>
    private void updateLevel(LinearLayout containerView, int levelUpdate, int maxLevel)
    {
      for (var i = 0; i < maxLevel; i++)
      {
        var mLayout = (LinearLayout) containerView.GetChildAt(i);
        mLayout.SetBackgroundColor(levelUpdate >= i ? Color.Black : Resources.GetColor(Resource.Color.gray_light));

        // The centre segment's black or gray background is set first and then replaced by
        // transparent; its separator image is gray only when that segment is above the selected
        // level.
        if ((maxLevel == 5 && i == 2) || (maxLevel == 3 && i == 1))
        {
          modifyParamLayoutForCenterView(mLayout);
          addCenterImageViewToView(mLayout, levelUpdate < i);
        }
      }
    }

    /// <summary>
    /// Replaces the segment's layout parameters with a 27 pixel height, keeping the weight and
    /// margins, and makes its background transparent so only the separator image shows.
    /// </summary>
    private void modifyParamLayoutForCenterView(LinearLayout containerView)
    {
      var paramsForLayout = new LinearLayout.LayoutParams(0, 27);
      paramsForLayout.Weight = 1.0f;
      paramsForLayout.RightMargin = 1;
      paramsForLayout.LeftMargin = 1;
      containerView.LayoutParameters = paramsForLayout;
      containerView.SetBackgroundColor(Color.Transparent);
    }

    /// <summary>
    /// Clears the holder first so that repeated updateLevel calls replace the separator image
    /// instead of stacking a new one each time; gray picks the gray or dark separator drawable.
    /// </summary>
    private void addCenterImageViewToView(LinearLayout containerView, bool gray)
    {
      containerView.RemoveAllViews();
      ImageView miv = new ImageView(Activity);
      var paramsp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
      if (gray)
      {
        miv.SetBackgroundResource(Resource.Drawable.separator_big_gray);
      }
      else
      {
        miv.SetBackgroundResource(Resource.Drawable.separator_big);
      }

      miv.SetScaleType(ImageView.ScaleType.Center);
      miv.SetMaxWidth(100);
      miv.SetMaxHeight(27);
      miv.LayoutParameters = paramsp;
      containerView.AddView(miv);
    }
  }
}
