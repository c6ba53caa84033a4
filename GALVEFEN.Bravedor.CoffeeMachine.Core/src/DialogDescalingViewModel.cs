namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using GALVEFEN.MobileFramework.MVVM;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;

    /// <summary>
    /// DialogDescalingViewModel.cs
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DialogDescalingViewModel : DialogViewModelBase
    {
        /// <summary>
        /// The descaling text.
        /// </summary>
        private string descalingText;

        /// <summary>
        /// The recipe Object.
        /// </summary>
        Recipe recipe;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see
        /// cref="GALVEFEN.Bravedor.CoffeeMachine.Core.DialogDescalingViewModel"/> is green circle on.
        /// Sets if the circle green is visibile or not.
        /// </summary>
        /// <value><c>true</c> if is green circle on; otherwise, <c>false</c>.</value>
        private bool isGreenCircleOn { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see
        /// cref="GALVEFEN.Bravedor.CoffeeMachine.Core.DialogDescalingViewModel"/>
        /// is yellow circle on. Sets if the circle yellow is visibile or not.
        /// </summary>
        /// <value><c>true</c> if is yellow circle on; otherwise, <c>false</c>.</value>
        private bool isYellowCircleOn { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether this
        /// <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.DialogDescalingViewModel"/> is red circle on.
        /// Sets if the circle red is visibile or not.
        /// </summary>
        /// <value><c>true</c> if is red circle on; otherwise, <c>false</c>.</value>
        private bool isRedCircleOn { get; set; }

        /// <summary>
        /// Gets or sets the command ok.
        /// </summary>
        public ICommand CommandOk { get; set; }

        /// <summary>
        /// Gets or sets the command discard.
        /// </summary>
        public ICommand CommandDiscard { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="GALVEFEN.Bravedor.CoffeeMachine.Core.DialogDescalingViewModel"/> class.
        /// </summary>
        /// <param name="recipe">Recipe.</param>
        /// <param name="title">Title.</param>
        /// <param name="text">Text.</param>
        /// <param name="descaling">Level Descaling.</param>
        public DialogDescalingViewModel(Recipe recipe, string title, string text, int descaling)
        {
            this.Title = title;
            this.descalingText = text;

            this.CommandOk = CreateCommand(() =>
            {
                this.Ok();
            });

            this.CommandDiscard = CreateCommand(() =>
            {
                this.BrewingRecipe();
            });

            // Sets the circles and the text from the level. This does not use recipe, so it is
            // safe to call before recipe is assigned.
            this.setLevelDescaling(descaling);
            this.recipe = recipe;
        }

        /// <summary>
        /// Confirms the dialog and navigates to the descaling page.
        /// </summary>
        private void Ok()
        {
            // IsOk is set only on this path. Discarding leaves it unchanged.
            this.IsOk = true;
            // The dialog navigates to the descaling page first and is dismissed afterwards.
            AppContext.Instance.NavigationManager.NavigateTo("Decalcify");
            this.dismiss();
        }

        /// <summary>
        /// To the BrewingRecipe.
        /// </summary>
        private void BrewingRecipe()
        {
            // Discarding the warning goes ahead with brewing the recipe that was passed in.
            AppContext.Instance.NavigateModalToBrewAsync(this.recipe);
            this.dismiss();
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="DialogDescalingViewModel"/> is green circle on.
        /// </summary>
        /// <value><c>true</c> if is green circle on; otherwise, <c>false</c>.</value>
        public bool IsGreenCircleOn
        {
            get
            {
                return this.isGreenCircleOn;
            }
            set
            {
                // The change notification is raised only when the value really changes. The other
                // setters below follow the same rule.
                if (this.isGreenCircleOn == value) return;
                this.isGreenCircleOn = value;
                this.NotifyPropertyChanged("IsGreenCircleOn");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="DialogDescalingViewModel"/> is yellow circle on.
        /// </summary>
        /// <value><c>true</c> if is yellow circle on; otherwise, <c>false</c>.</value>
        public bool IsYellowCircleOn
        {
            get
            {
                return this.isYellowCircleOn;
            }
            set
            {
                if (this.isYellowCircleOn == value) return;
                this.isYellowCircleOn = value;
                this.NotifyPropertyChanged("IsYellowCircleOn");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="DialogDescalingViewModel"/> is red circle on.
        /// </summary>
        /// <value><c>true</c> if is red circle on; otherwise, <c>false</c>.</value>
        public bool IsRedCircleOn
        {
            get
            {
                return this.isRedCircleOn;
            }
            set
            {
                if (this.isRedCircleOn == value) return;
                this.isRedCircleOn = value;
                this.NotifyPropertyChanged("IsRedCircleOn");
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return this.descalingText;
            }
            set
            {
                if (this.descalingText == value) return;
                this.descalingText = value;
                this.NotifyPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Sets the level descaling to display the right text and to see the right level.
        /// </summary>
        /// <param name="levelDescaling">Level descaling of the machine.</param>
        private void setLevelDescaling(int levelDescaling) {
            // Exactly one circle is ever on. Below 60 is green, 60 to 80 inclusive is yellow, and
            // above 80 is red. For example, 59 is green, 60 and 80 are yellow, and 81 is red.
            if (levelDescaling < 60)
            {
                this.IsGreenCircleOn = true;
                this.IsYellowCircleOn = false;
                this.IsRedCircleOn = false;
                // The text given to the constructor is replaced here by the resource text for the
                // level.
                this.Text = BravedorResources.GetString("DescalingGreenText");
            }
            else if (levelDescaling >= 60 && levelDescaling <= 80)
            {
                this.IsGreenCircleOn = false;
                this.IsYellowCircleOn = true;
                this.IsRedCircleOn = false;
                this.Text = BravedorResources.GetString("DescalingYellowText");
            }
            else if (levelDescaling > 80) {
                this.IsGreenCircleOn = false;
                this.IsYellowCircleOn = false;
                this.IsRedCircleOn = true;
                this.Text = BravedorResources.GetString("DescalingRedText");
            }
        }
    }
}
