// Stand-in for Prism's Microsoft.Practices.Prism.MefExtensions.MefBootstrapper: only the members
// that the program calls.
using System.ComponentModel.Composition.Hosting;
using System.Windows;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Builds the MEF catalog and container, then creates and initializes the shell.
    /// </summary>
    public abstract class MefBootstrapper
    {
        protected AggregateCatalog AggregateCatalog { get; set; }

        protected CompositionContainer Container { get; set; }

        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();

            Container = new CompositionContainer(AggregateCatalog);

            Shell = CreateShell();
            if (Shell != null)
            {
                InitializeShell();
            }
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        protected virtual void InitializeShell()
        {
        }
    }
}
