/*
 * Starts the Caliburn.Micro application on a MEF composition container and opens the shell.
 * Configure builds the container from the assemblies that SelectAssemblies returns, then adds a
 * window manager, an event aggregator and the container itself. GetInstance, GetAllInstances and
 * BuildUp all resolve through that container, so they work only after Configure has run. OnStartup
 * shows the IShell export as the root view.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Windows;
using ZalmeVia.ViewModels;

namespace ZalmeVia
{
    /// <summary>
    /// Caliburn.Micro bootstrapper on MEF: the container holds this assembly's parts, the window
    /// manager and the event aggregator, and the shell is the view model exported as IShell.
    /// </summary>
    public class AppBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Null until Configure runs; every resolving override reads it.
        /// </summary>
        private CompositionContainer container;

        public AppBootstrapper()
        {
            // Initialize makes Caliburn.Micro call SelectAssemblies and then Configure, so the
            // container exists once the constructor returns.
            Initialize();
        }

        protected override void Configure()
        {
            // AssemblySource.Instance holds what SelectAssemblies returned, here only the
            // executing assembly, so only parts exported there are found.
            container = new CompositionContainer(new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x))));

            var batch = new CompositionBatch();
            batch.AddExportedValue<IWindowManager>(new WindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            // Exporting the container lets parts import it.
            batch.AddExportedValue(container);
            container.Compose(batch);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // An empty key means lookup by type, so for IShell the contract is its full name,
            // ZalmeVia.ViewModels.IShell.
            string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            var exports = container.GetExportedValues<object>(contract);
            // With several matching exports, the first one is used.
            if (exports.Any())
                return exports.First();
            throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return container.GetExportedValues<object>(AttributedModelServices.GetContractName(serviceType));
        }

        protected override void BuildUp(object instance)
        {
            container.SatisfyImportsOnce(instance);
        }

        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] { Assembly.GetExecutingAssembly() };
        }

        protected override async void OnStartup(object sender, StartupEventArgs e)
        {
            await DisplayRootViewForAsync<IShell>();
        }
    }
}
