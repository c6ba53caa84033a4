/*
 * Shows the terms and conditions screen. On construction it reads a culture-specific HTML file
 * embedded in the assembly on a background task, then publishes the text through TermsContent on
 * the synchronization context captured when loading started. One command opens a modal web view
 * for the privacy URL. The other records acceptance in shared preferences and then navigates to
 * either the auto-connect page or the machine status page, chosen by a static flag.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    public class TermsAndConditionsViewModel : BaseViewModel
    {
        private string termsContent;

        public System.Windows.Input.ICommand CommandPrivacy { get; set; }

        public System.Windows.Input.ICommand CommandNext { get; set; }

        public string TermsContent
        {
            get { return termsContent; }
            // The setter goes through ChangeProperty so that bound views see the loaded text.
            private set { ChangeProperty(ref termsContent, value); }
        }

        public TermsAndConditionsViewModel() : base(BravedorResources.GetString("TermsAndConditionTitle"), "", "", null, true)
        {
            CommandNext = BaseViewModel.CreateCommand(async () =>
            {
                await GoToNext();
            });

            CommandPrivacy = BaseViewModel.CreateCommand(async () =>
            {
               await GoToPrivacy();
            });

            LoadTermsContent();
        }

        private void LoadTermsContent()
        {
            // The read runs on the thread pool, and the continuation is scheduled on the context
            // current when this is called, so TermsContent is assigned there.
            Task.Run(() =>
            {
                Assembly assembly = typeof(TermsAndConditionsViewModel).GetTypeInfo().Assembly;
                
                // For example, a culture value of "es" yields the resource name ending in
                // terms_and_conditions_es.html.
                string resource = string.Format("GALVEFEN.Bravedor.CoffeeMachine.Core.Resources.terms_and_conditions_{0}.html", BravedorResources.GetCulture());
                string text = null;
                using (var stream = assembly.GetManifestResourceStream(resource))
                {
                    using (var reader = new System.IO.StreamReader(stream))
                    {
                        text = reader.ReadToEnd();
                    }
                }
                
                return text;
            }).ContinueWith((x) =>
            {
                var text = x.Result;
                TermsContent = text;

            }, TaskScheduler.FromCurrentSynchronizationContext());

        }


        private async Task GoToPrivacy()
        {
            var privacyUrl = BravedorResources.GetString("TCPage_PrivacyURL");

            await AppContext.Instance.NavigationManager.NavigateModalTo("PrivacyView", new WebPrivacyViewModel(BravedorResources.GetString("TermsAndConditionTitle"), privacyUrl));
        }

        private async Task GoToNext()
        {
            // The acceptance flag is written before either navigation starts.
            ServiceManager.GetService<ISharedPrefsService>().PutBoolean("terms_accepted", true);
            if (AppContext.USE_AUTOCONNECT)
            {
                await AppContext.Instance.NavigationManager.NavigateTo("AutoConnectMachine");
            }
            else
            {
                await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
            }
        }
    }


}
