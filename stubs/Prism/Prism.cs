// Stand-in for Prism (Prism.Core and Prism.Wpf), which no registry serves here: an event
// aggregator, named regions that show one view at a time and navigate by view name through the
// container, and the application base that builds the container. Only what this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace Prism.Events
{
    public abstract class EventBase
    {
    }

    public class PubSubEvent : EventBase
    {
        private readonly List<Action> _subscribers = new List<Action>();

        public void Subscribe(Action action)
        {
            lock (_subscribers)
                _subscribers.Add(action);
        }

        public void Unsubscribe(Action action)
        {
            lock (_subscribers)
                _subscribers.Remove(action);
        }

        public void Publish()
        {
            Action[] subscribers;
            lock (_subscribers)
                subscribers = _subscribers.ToArray();
            foreach (var subscriber in subscribers)
                subscriber();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        /// <summary>
        /// Subscribers are always kept alive here.
        /// </summary>
        public void Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive = false)
        {
            lock (_subscribers)
                _subscribers.Add(action);
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscribers)
                _subscribers.Remove(action);
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                    _events[typeof(TEventType)] = existing = new TEventType();
                return (TEventType)existing;
            }
        }
    }
}

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry Register(Type from, Type to, string name);
        bool IsRegistered(Type type);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
        void FinalizeExtension();
    }
}

namespace Prism.Modularity
{
    public interface IModuleCatalog
    {
    }

    public class ModuleCatalog : IModuleCatalog
    {
    }
}

namespace Prism.Regions
{
    /// <summary>
    /// A journal entry: the view a region navigated to.
    /// </summary>
    public class RegionNavigationJournalEntry
    {
        public Uri Uri { get; set; }
    }

    public class RegionNavigationJournal
    {
        public RegionNavigationJournalEntry CurrentEntry { get; set; }
    }

    public class RegionNavigationService
    {
        public RegionNavigationJournal Journal { get; } = new RegionNavigationJournal();
    }

    public interface IRegionNavigationContentLoader
    {
        object LoadContent(string viewName);
    }

    /// <summary>
    /// Creates the view registered for navigation under the name through the container.
    /// </summary>
    public class RegionNavigationContentLoader : IRegionNavigationContentLoader
    {
        private readonly IContainerExtension _container;

        public RegionNavigationContentLoader(IContainerExtension container)
        {
            _container = container;
        }

        public static Dictionary<string, Type> NavigationTargets { get; } = new Dictionary<string, Type>();

        public object LoadContent(string viewName)
        {
            if (!NavigationTargets.TryGetValue(viewName, out var type))
                throw new ArgumentException("No view is registered for navigation as " + viewName);
            return _container.Resolve(type);
        }
    }

    /// <summary>
    /// A named region: the view it shows in its host control, and where it navigated.
    /// </summary>
    public class Region
    {
        public ContentControl Host { get; set; }
        public RegionNavigationService NavigationService { get; } = new RegionNavigationService();

        public void Activate(object view)
        {
            if (Host != null)
                Host.Content = view;
        }
    }

    public class RegionCollection
    {
        private readonly Dictionary<string, Region> _regions = new Dictionary<string, Region>();

        public Region this[string regionName]
        {
            get
            {
                lock (_regions)
                {
                    if (!_regions.TryGetValue(regionName, out var region))
                        _regions[regionName] = region = new Region();
                    return region;
                }
            }
        }

        public bool Remove(string regionName)
        {
            lock (_regions)
                return _regions.Remove(regionName);
        }
    }

    public interface IRegionManager
    {
        RegionCollection Regions { get; }
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
        IEnumerable<Type> GetViewTypes(string regionName);
        void RequestNavigate(string regionName, string target);
    }

    /// <summary>
    /// Regions are named by the attached property RegionName on a ContentControl; the region
    /// manager of a window is attached with SetRegionManager and its regions found with
    /// UpdateRegions. A view registered with a region, once each, is created when the region shows
    /// first; navigation creates the view registered under the target's name.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private static readonly List<WeakReference<DependencyObject>> Scopes = new List<WeakReference<DependencyObject>>();
        private readonly Dictionary<string, List<Type>> _registeredViews = new Dictionary<string, List<Type>>();
        private readonly IContainerExtension _container;
        private readonly IRegionNavigationContentLoader _contentLoader;

        public RegionManager(IContainerExtension container, IRegionNavigationContentLoader contentLoader)
        {
            _container = container;
            _contentLoader = contentLoader;
        }

        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager));

        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager));

        public static void SetRegionName(DependencyObject target, string value) => target.SetValue(RegionNameProperty, value);
        public static string GetRegionName(DependencyObject target) => (string)target.GetValue(RegionNameProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
            lock (Scopes)
                Scopes.Add(new WeakReference<DependencyObject>(target));
        }

        /// <summary>
        /// Joins each named control in the windows that have a region manager to its region.
        /// </summary>
        public static void UpdateRegions()
        {
            List<DependencyObject> scopes;
            lock (Scopes)
                scopes = Scopes.Select(s => s.TryGetTarget(out var t) ? t : null).Where(t => t != null).ToList();
            foreach (var scope in scopes)
            {
                var manager = (RegionManager)scope.GetValue(RegionManagerProperty);
                foreach (var host in FindHosts(scope))
                    manager.Attach(GetRegionName(host), host);
            }
        }

        private static IEnumerable<ContentControl> FindHosts(DependencyObject parent)
        {
            if (parent is ContentControl control && GetRegionName(control) != null)
                yield return control;
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            foreach (var host in FindHosts(child))
                yield return host;
        }

        public RegionCollection Regions { get; } = new RegionCollection();

        private void Attach(string regionName, ContentControl host)
        {
            var region = Regions[regionName];
            region.Host = host;
            if (_registeredViews.TryGetValue(regionName, out var types))
                foreach (var type in types)
                    Show(region, _container.Resolve(type));
        }

        /// <summary>
        /// Shows the view in its region and joins the regions the view holds.
        /// </summary>
        private void Show(Region region, object view)
        {
            region.Activate(view);
            if (view is DependencyObject element)
                foreach (var host in FindHosts(element).Where(h => h != region.Host))
                    Attach(GetRegionName(host), host);
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (!_registeredViews.TryGetValue(regionName, out var types))
                _registeredViews[regionName] = types = new List<Type>();
            if (!types.Contains(viewType))
                types.Add(viewType);
            return this;
        }

        /// <summary>
        /// The views registered with the region, in their order: what view discovery puts there.
        /// </summary>
        public IEnumerable<Type> GetViewTypes(string regionName)
        {
            return _registeredViews.TryGetValue(regionName, out var types) ? types.ToList() : new List<Type>();
        }

        public void RequestNavigate(string regionName, string target)
        {
            var region = Regions[regionName];
            Show(region, _contentLoader.LoadContent(target));
            region.NavigationService.Journal.CurrentEntry = new RegionNavigationJournalEntry { Uri = new Uri(target, UriKind.Relative) };
        }
    }
}

namespace Prism
{
    /// <summary>
    /// The application base: Initialize builds the container extension, registers the types the
    /// regions and events need and then the application's own, and creates the shell.
    /// </summary>
    public abstract class PrismApplicationBase : Application
    {
        protected IContainerExtension Container { get; private set; }

        public void Initialize()
        {
            Container = CreateContainerExtension();
            RegisterRequiredTypes(Container);
            RegisterTypes(Container);
            Container.FinalizeExtension();
            var shell = CreateShell();
            if (shell != null)
                MainWindow = shell;
        }

        protected abstract IContainerExtension CreateContainerExtension();

        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IContainerExtension), Container);
            containerRegistry.RegisterSingleton(typeof(Events.IEventAggregator), typeof(Events.EventAggregator));
            containerRegistry.RegisterSingleton(typeof(IRegionManager), typeof(RegionManager));
            containerRegistry.RegisterSingleton(typeof(IModuleCatalog), typeof(ModuleCatalog));
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();
    }
}

namespace Prism.Ioc
{
    public static class ContainerRegistryExtensions
    {
        /// <summary>
        /// Registers the view so that regions can navigate to it by the name.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name)
        {
            return containerRegistry.Register(typeof(object), typeof(TView), name);
        }
    }
}
