/*
 * Drives the descaling status screen. On construction it asks the machine manager for the
 * machine's decalcify threshold and maps that number to one lit circle (green, yellow or red) with
 * a matching resource text. The text properties read localized resources on every get. The
 * descaling command opens a modal descaling flow.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class DecalcifyViewModel : BaseViewModel
    {
		#region		Property Text
		private bool showRunToGoHtml;
		private string descalingText;

		public string SuggestionTopHtml
		{ 
			get
			{
				return GetSuggestionTopHtml();
			}
		}

		//runs
		public string RunToGoHtml
		{ 
			get
			{
				return GetRunToGoHtml();
			}
		}

		//duration
		public string DurationHtml
		{ 
			get
			{
				return GetDurationHtml();
			}
		}

		public bool ShowRunToGoHtml
		{ 
			get
			{
				return showRunToGoHtml;
			}
			set
			{
				ChangeProperty(ref showRunToGoHtml, value, "ShowRunToGoHtml");
			}
		}
		#endregion
		#region		card buttons
		/// <summary>
		/// Private auto-properties act as backing stores for the public circle properties below,
		/// which add change notification.
		/// </summary>
		private bool isGreenCircleOn { get; set;}
		private bool isYellowCircleOn { get; set;}
		private bool isRedCircleOn { get; set;}
		public ICommand CommandDecalcify { get; set; }
		#endregion
        #region Constructors

		public DecalcifyViewModel() : base(BravedorResources.GetString ("NavBar_Descaling"), "back", "MachineStatus")
        {
			//commands
			CommandDecalcify = CreateCommand(() =>
            {
                Decalcify();
            });

			//texts
			showRunToGoHtml = false;
			//initialise text	
			GetMachineInfo();
		}
        #endregion

		#region

		/// <summary>
		/// The constructor starts this without awaiting it, so the circles and Text are set only
		/// after the threshold arrives, through change notifications.
		/// </summary>
		private async Task GetMachineInfo()
        {
			var cts = new System.Threading.CancellationTokenSource();

			int machineClackNb = await AppContext.Instance.MachineManager.GetMachineDecalcifyThreshold(AppContext.Instance.DataMachine, cts.Token);
			setLevelDescaling (machineClackNb);
		}
        #endregion

		#region Text

		string GetSuggestionTopHtml()
		{
			return BravedorResources.GetString("Descaling_SuggestionTopHtml");
		}

		string GetRunToGoHtml()
		{
			// Inserts the machine's remaining runs into the resource's format placeholder; the
			// string is rebuilt on every read and raises no change event of its own.
			return  string.Format(BravedorResources.GetString("Descaling_RunToGoHtml"),AppContext.Instance.DataMachine.RemainingRunsToDecalcify);
		}

		string GetDurationHtml()
		{
			return  BravedorResources.GetString("Descaling_DurationHtml");
		}
		#endregion
		#region		Methods

		private void Decalcify()
        {
			var viewModel = new DescalingViewModel(DescalingMode.Descaling, "MachineStatus");
			// Opens the descaling flow modally in Descaling mode, handing "MachineStatus" to the
			// new view model.
			AppContext.Instance.NavigationManager.NavigateModalTo<DescalingViewModel>("Descaling", viewModel);
		}
		#endregion
		#region properties

		public bool IsGreenCircleOn
		{
			get
			{
				return this.isGreenCircleOn;
			}
			set
			{
				// Equal values return early, so bindings get no redundant change event.
				if (isGreenCircleOn == value) {
					return;
				}
				isGreenCircleOn = value;
				NotifyPropertyChanged("IsGreenCircleOn");
			}
		}

		public bool IsYellowCircleOn
		{
			get
			{
				return this.isYellowCircleOn;
			}
			set
			{
				if (isYellowCircleOn == value) {
					return;
				}
				isYellowCircleOn = value;
				NotifyPropertyChanged("IsYellowCircleOn");
			}
		}

		public bool IsRedCircleOn
		{
			get
			{
				return this.isRedCircleOn;
			}
			set
			{
				if (isRedCircleOn == value) {
					return;
				}
				isRedCircleOn = value;
				NotifyPropertyChanged("IsRedCircleOn");
			}
		}

		public string Text {
			get
			{
				return this.descalingText;
			}
			set
			{
				if (descalingText == value) {
					return;
				}
				descalingText = value;
				NotifyPropertyChanged("Text");
			}
		}

		/// <summary>
		/// Maps the threshold to exactly one lit circle and its text: below 60 green, 60 to 80
		/// inclusive yellow, above 80 red, so 80 gives yellow and 81 gives red; the three ranges
		/// cover every int.
		/// </summary>
		private void setLevelDescaling(int levelDescaling)
		{
			if (levelDescaling < 60) {
				IsGreenCircleOn = true;
				IsYellowCircleOn = false;
				IsRedCircleOn = false;
				Text = BravedorResources.GetString("DescalingGreenText");
			} else if (levelDescaling >= 60 && levelDescaling <= 80) {
				IsGreenCircleOn = false;
				IsYellowCircleOn = true;
				IsRedCircleOn = false;
				Text = BravedorResources.GetString("DescalingYellowText");
			} else if (levelDescaling > 80) {
				IsGreenCircleOn = false;
				IsYellowCircleOn = false;
				IsRedCircleOn = true;
				Text = BravedorResources.GetString("DescalingRedText");
			}
		}
		#endregion
	}
}
