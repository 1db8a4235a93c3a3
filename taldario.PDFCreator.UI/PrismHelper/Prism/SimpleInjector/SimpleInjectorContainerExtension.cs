/*
 * Adapts Prism's container interface to a SimpleInjector container: resolving, instance
 * registrations and singleton registrations go straight to it, while named registrations record
 * navigation targets. SimpleInjector locks a container on its first resolve, so every registration
 * through this class must come before any Resolve.
 */
using System;
using System.Linq;
using Prism.Ioc;

namespace taldario.PDFCreator.UI.PrismHelper.Prism.SimpleInjector
{
    using global::SimpleInjector;

    /// <summary>
    /// Prism's container is the program's SimpleInjector container.
    /// </summary>
    public class SimpleInjectorContainerExtension : IContainerExtension
    {
        private readonly Container _container;

        public SimpleInjectorContainerExtension(Container container)
        {
            _container = container;
        }

        public object Resolve(Type type) => _container.GetInstance(type);

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            _container.RegisterInstance(type, instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            _container.RegisterSingleton(from, to);
            return this;
        }

        /// <summary>
        /// A view for navigation under its name.
        /// </summary>
        public IContainerRegistry Register(Type from, Type to, string name)
        {
            // The indexer overwrites an earlier target of the same name; the from type is not
            // used.
            global::Prism.Regions.RegionNavigationContentLoader.NavigationTargets[name] = to;
            // SimpleInjector rejects a second registration of the same type, so a view that is
            // already registered is kept as it is.
            if (!IsRegistered(to))
                _container.Register(to);
            return this;
        }

        public bool IsRegistered(Type type) => _container.GetCurrentRegistrations().Any(r => r.ServiceType == type);

        public void FinalizeExtension()
        {
        }
    }
}
