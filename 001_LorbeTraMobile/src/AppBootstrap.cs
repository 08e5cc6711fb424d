/*
 * Maps each service interface the app uses to its concrete class in FreshMvvm's shared container,
 * in groups for infrastructure, UI, business logic and the data store. Nothing is built here: the
 * container creates an implementation when something resolves the interface, so constructor
 * dependencies between these services are met at that point rather than by the order of these
 * lines.
 */
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.Abstractions.SenangPay;
using LorbeTra.Mobile.DataStore;
using LorbeTra.Mobile.Services;

namespace LorbeTra.Mobile
{
    public class AppBootstrap
    {
        /// <summary>
        /// Must run before any page model or service is resolved from FreshIOC, because an
        /// interface with no mapping cannot be constructed. Being virtual, it can be overridden by
        /// a subclass, and calling base keeps these mappings.
        /// </summary>
        public virtual void RegisterDependencies()
        {
            // Register Infrastructure Dependencies
            FreshIOC.Container.Register<IAppConfig, AppConfig>();
            FreshIOC.Container.Register<IConnectivityCheckService, ConnectivityCheckService>();

            // Register UI Dependencies
            FreshIOC.Container.Register<IGoogleMapsApiService, GoogleMapsApiService>();
           
            // Register business logic dependencies here
            FreshIOC.Container.Register<IUserService, UserService>();
            FreshIOC.Container.Register<IAuthService, AuthService>();
            FreshIOC.Container.Register<ICarOwnerService, CarOwnerService>();
            FreshIOC.Container.Register<ICarService, CarService>();
            FreshIOC.Container.Register<IPushNotificationService, PushNotificationService>();
            FreshIOC.Container.Register<IRenterService, RenterService>();
            FreshIOC.Container.Register<ISharedService, SharedService>();
            FreshIOC.Container.Register<IAnnouncementService, AnnouncementService>();
            FreshIOC.Container.Register<IVoucherService, VoucherService>();
            FreshIOC.Container.Register<IPaymentService, PaymentService>();
            FreshIOC.Container.Register<IPickupReturnService, PickupReturnService>();
            FreshIOC.Container.Register<ISenangPayService, SenangPayService>();

            // Register DataStore
            FreshIOC.Container.Register<ISecurityTokenDataStore, SecurityTokenDataStore>();
        }
    }
}
