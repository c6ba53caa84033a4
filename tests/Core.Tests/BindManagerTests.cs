using System.Collections.Generic;
using System.ComponentModel;
using GALVEFEN.MobileFramework.MVVM;
using Xunit;

namespace Core.Tests
{
    public class BindManagerTests
    {
        class Vm : ViewModel
        {
            string name = "a";
            int count;
            public string Name { get { return name; } set { ChangeProperty(ref name, value); } }
            public int Count { get { return count; } set { ChangeProperty(ref count, value); } }
            protected override void Dispose(bool disposing) { }
        }

        class Adapter : IBindingAdapter
        {
            public List<string> Log = new List<string>();
            public void AttachTarget(object target, string propertyName, INotifyPropertyChanged viewModel) { Log.Add("attach " + propertyName); }
            public void DetachTarget() { Log.Add("detach"); }
            public void UpdateFromSource(object sender, PropertyChangedEventArgs e) { Log.Add("update " + e.PropertyName); }
            public void UpdateFromView(object data) { }
        }

        [Fact]
        public void BoundAdapter_GetsChangesOfItsProperty_UntilUnBind()
        {
            var vm = new Vm();
            var target = new object();
            var adapter = new Adapter();
            BindManager.Bind(target, vm, () => vm.Name, adapter);
            vm.Name = "b";
            vm.Count = 1;                                        // another property: not forwarded
            BindManager.UnBind(target, () => vm.Name);
            vm.Name = "c";
            Assert.Equal(new[] { "attach Name", "update Name", "update Name", "detach" }, adapter.Log);
        }

        [Fact]
        public void HandlerOverload_GetsCurrentThenNewValues()
        {
            var vm = new Vm();
            var got = new List<int>();
            BindManager.Bind(this, vm, () => vm.Count, (int v) => got.Add(v));
            vm.Count = 5;
            vm.Count = 5;                                        // unchanged: no notification
            vm.Count = 7;
            Assert.Equal(new[] { 0, 5, 7 }, got);
        }
    }
}
