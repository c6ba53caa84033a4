using System.IO;
using System.Text;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Xunit;

namespace Core.Tests
{
    public class CoreTests
    {
        [Fact]
        public void TroubleshootingCsv_SkipsHeader_KeepsQuotedCommasAndQuotes()
        {
            var csv = "QuestionType,Question,Answer\r\nBrew,\"Weak, cold coffee?\",Descale it\n\nMilk,No foam,\"Clean the \"\"wand\"\"\"\n";
            var items = Utils.getTroubleshootingQuestions(new MemoryStream(Encoding.UTF8.GetBytes(csv)));
            Assert.Equal(2, items.Count);
            Assert.Equal(new[] { "Brew", "Weak, cold coffee?", "Descale it" }, new[] { items[0].QuestionType, items[0].Question, items[0].Answer });
            Assert.Equal(new[] { "Milk", "No foam", "Clean the \"wand\"" }, new[] { items[1].QuestionType, items[1].Question, items[1].Answer });
        }

        [Fact]
        public void MeasureSelectedValue_SelectsTheItemWithThatValue()
        {
            var vm = MeasureViewModel<int>.Create(new[] { new MeasureItem<int>(10, "ten"), new MeasureItem<int>(20, "twenty") });
            var changed = 0;
            vm.PropertyChanged += (s, e) => changed++;
            vm.SelectedValue = 20;
            Assert.Same(vm.Items[1], vm.SelectedItem);
            Assert.Equal(20, vm.SelectedValue);
            vm.SelectedValue = 30;                               // no such item: nothing selected
            Assert.Null(vm.SelectedItem);
            Assert.Equal(2, changed);
        }
    }
}
