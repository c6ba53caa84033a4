using GALVEFEN.MobileFramework.Services;
using Xunit;

// ServiceManager and BindManager are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Core.Tests
{
    public class ServiceManagerTests
    {
        interface IA : IService { }
        interface IB : IService { }
        interface IC : IService { }
        class Svc : IA, IB, IC { }

        [Fact]
        public void RegisterAndGetByCaller()
        {
            Svc x = new Svc(), y = new Svc(), x2 = new Svc(), any = new Svc();
            ServiceManager.RegisterService<IA>("x", x);
            ServiceManager.RegisterService<IA>("y", y);
            Assert.Same(x, ServiceManager.GetService<IA>("x"));
            Assert.Same(y, ServiceManager.GetService<IA>("y"));
            Assert.Same(x, ServiceManager.GetService<IA>());      // no caller: first registered
            Assert.Null(ServiceManager.GetService<IA>("z"));
            Assert.Null(ServiceManager.GetService<IB>("x"));     // keyed by the exact type

            ServiceManager.RegisterService<IA>("x", x2);          // same caller replaces
            Assert.Same(x2, ServiceManager.GetService<IA>("x"));
            Assert.Same(y, ServiceManager.GetService<IA>("y"));
            ServiceManager.RegisterService<IA>(null, any);        // null caller replaces the first entry
            Assert.Same(any, ServiceManager.GetService<IA>("x"));
            Assert.Same(y, ServiceManager.GetService<IA>("y"));
        }

        [Fact]
        public void EntryWithoutIdentifier_HiddenFromGetByCaller_ButHasAndRemoveMatchIt()
        {
            var b = new Svc();
            ServiceManager.RegisterService<IB>(null, b);
            Assert.Null(ServiceManager.GetService<IB>("caller"));
            Assert.Same(b, ServiceManager.GetService<IB>());
            Assert.True(ServiceManager.HasService<IB>("caller"));
            Assert.Same(b, ServiceManager.RemoveService<IB>("caller"));
            Assert.False(ServiceManager.HasService<IB>());
            Assert.Null(ServiceManager.RemoveService<IB>());
        }

        [Fact]
        public void RemoveAllServicesOfCaller_AlsoRemovesEntriesWithoutIdentifier()
        {
            Svc x = new Svc(), y = new Svc(), none = new Svc();
            ServiceManager.RegisterService<IC>(null, none);
            ServiceManager.RegisterService<IC>("x", x);
            ServiceManager.RegisterService<IC>("y", y);
            ServiceManager.RemoveAllServices("x");
            Assert.Null(ServiceManager.GetService<IC>("x"));
            Assert.Same(y, ServiceManager.GetService<IC>());
            ServiceManager.RemoveService<IC>("y");
            Assert.False(ServiceManager.HasService<IC>());
        }
    }
}
