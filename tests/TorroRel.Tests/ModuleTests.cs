/*
 * Checks that TorroRelModule.Configure binds each of the three service interfaces to its
 * implementation and that a second resolve of an interface returns the very same object.
 */
using TorroRel.Services.Http;
using TorroRel.Services.Implementation;
using TorroRel.Services.Interfaces;
using Unity;
using Xunit;

namespace TorroRel.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void Configure_registers_the_three_services_as_singletons()
        {
            var container = new UnityContainer();
            TorroRelModule.Configure(container);

            Assert.IsType<SelnonixHttpClient>(container.Resolve<ISelnonixHttpClient>());
            Assert.IsType<SelnonixAuthApiService>(container.Resolve<ISelnonixAuthApiService>());
            Assert.IsType<SelnonixWorkspaceApiService>(container.Resolve<ISelnonixWorkspaceApiService>());
            // Assert.Same compares references, so a new object on each resolve would fail here.
            Assert.Same(container.Resolve<ISelnonixHttpClient>(), container.Resolve<ISelnonixHttpClient>());
            Assert.Same(container.Resolve<ISelnonixAuthApiService>(), container.Resolve<ISelnonixAuthApiService>());
            Assert.Same(container.Resolve<ISelnonixWorkspaceApiService>(), container.Resolve<ISelnonixWorkspaceApiService>());
        }
    }
}
