/*
 * Serves the Common Service Locator from a SimpleInjector container.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace taldario.PDFCreator.UI.PrismHelper.Prism.SimpleInjector
{
    using global::SimpleInjector;

    public class SimpleInjectorServiceLocator : ServiceLocatorImplBase
    {
        private readonly Container _container;

        public SimpleInjectorServiceLocator(Container container)
        {
            _container = container;
        }

        /// <summary>
        /// The key is ignored, so a named request returns the instance registered for the type
        /// alone.
        /// </summary>
        protected override object DoGetInstance(Type serviceType, string key) => _container.GetInstance(serviceType);

        /// <summary>
        /// Resolves the collection registered for the type.
        /// </summary>
        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => _container.GetAllInstances(serviceType);
    }
}
