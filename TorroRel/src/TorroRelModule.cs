/*
 * Registers the three services with Unity as singletons. Every resolve therefore shares one http
 * client and one auth service, including its stored SSO state.
 */
using Unity;
using TorroRel.Services.Http;
using TorroRel.Services.Implementation;
using TorroRel.Services.Interfaces;

namespace TorroRel {
    public static class TorroRelModule {
        public static void Configure(UnityContainer container) {
            container.RegisterSingleton<ISelnonixHttpClient, SelnonixHttpClient>();
            container.RegisterSingleton<ISelnonixAuthApiService, SelnonixAuthApiService>();
            container.RegisterSingleton<ISelnonixWorkspaceApiService, SelnonixWorkspaceApiService>();
            
        }
    }
}
