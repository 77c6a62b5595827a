/*
 * Builds and verifies a SimpleInjector container that maps proxy and view model interfaces to
 * their implementations. CreateContainer registers everything, then calls Verify, which builds
 * each registration and throws if any cannot be created. Proxies use factory lambdas, so the
 * container injects nothing into them. View models are registered by type, so their constructor
 * dependencies are resolved from this container. Each CreateContainer call returns a new
 * container, so singletons are shared only within one container.
 */
using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;
using Alvonia.TortaNiaMobile.Proxies;
using Alvonia.TortaNiaMobile.ViewModels;
using Alvonia.TortaNiaMobile.Views.NewAccount;
using SimpleInjector;

namespace Alvonia.TortaNiaMobile.Helpers
{
    public class SimpleContainer
    {
        public Container CreateContainer()
        {
            Container containerBuilder = new Container();

            RegisterInstances(containerBuilder);

            // Must run after registration; Verify also locks the container against further
            // registrations and creates singleton instances.
            containerBuilder.Verify(); //Verifica que todo lo que se requiere este registrado

            return containerBuilder;
        }

        private void RegisterInstances(Container containerBuilder)
        {
            //Proxies
            containerBuilder.Register<IUserProxy>(() => new UserProxy(), Lifestyle.Singleton);
            containerBuilder.Register<IMessageProxy>(() => new MessageProxy(), Lifestyle.Singleton);
            containerBuilder.Register<IMessageDeleteProxy>(() => new MessageDeleteProxy(), Lifestyle.Singleton);
            containerBuilder.Register<IDeviceLoginProxy>(() => new DeviceLoginProxy(), Lifestyle.Singleton);
            containerBuilder.Register<IConfigurationProxy>(() => new ConfigurationProxy(), Lifestyle.Singleton);
            containerBuilder.Register<IUserBadgeProxy>(() => new UserBadgeProxy(), Lifestyle.Singleton);
            containerBuilder.Register<IDeviceLoginDeleteProxy>(() => new DeviceLoginDeleteProxy(), Lifestyle.Singleton);

            //View Models
            containerBuilder.Register<ILoginViewModel, LoginViewModel>(Lifestyle.Transient);
            // Transient view models are created fresh on each resolve.
            containerBuilder.Register<IConfigurationViewModel, ConfigurationViewModel>(Lifestyle.Transient);
            // Unlike the other view models, one MessagesViewModel instance is shared by every
            // resolution from this container.
            containerBuilder.Register<IMessagesViewModel, MessagesViewModel>(Lifestyle.Singleton);
            containerBuilder.Register<INewUserScreenViewModel, NewUserScreenViewModel>(Lifestyle.Transient);
            containerBuilder.Register<INewAccountViewModel, NewAccountViewModel>(Lifestyle.Transient);
        }

    }
}
