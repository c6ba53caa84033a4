/*
 * Represents one troubleshooting question and its answer as a list row. Collapsed raises a change
 * notification under that name, so the bound view can show or hide the answer when the details
 * view model toggles it.
 */
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class TroubleShootingQuestionDetailViewModelItem : ListViewModelItem
    {
        public string QuestionType { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }

        private bool isVisibleAnswere;
        private bool _Collapsed;
        public bool Collapsed
        {
            get
            {
                return _Collapsed;
            }

            set
            {
                base.ChangeProperty(ref _Collapsed, value, "Collapsed");
            }
        }

        protected override void Dispose(bool disposing)
        {

        }
    }

}
