using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    /// <summary>
    /// Names under which the app registers its pages for NavigateTo.
    /// </summary>
    public static class PageSectionKeys
    {
        public const string Recipes = "Recipes";
        public const string DRSReplenishment = "DRSReplenishment";
        public const string DRSLocationDashboard = "DRSLocationDashboard";
        public const string DRSCreateLocation = "DRSCreateLocation";
        public const string DRSCreateLocationWithHints = "DRSCreateLocationWithHints";
        public const string DRSMachineTriggeredNoLocation = "DRSMachineTriggeredNoLocation";
        public const string DRSPreregisteredRenameLocation = "DRSPreregisteredRenameLocation";
        public const string DRSPreregisteredSecondMachineLocation = "DRSPreregisteredSecondMachineLocation";
    }
}
