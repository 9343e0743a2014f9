using System.ComponentModel.Composition.Hosting;

namespace Galmeria.DotNetExtras.WPF.MefDialogService
{
    /// <summary>
    /// Gives the view exported as T under a view name.
    /// </summary>
    public interface IViewFactory<T>
    {
        T GetView(string viewName);
    }

    public class ViewFactory<T> : IViewFactory<T>
    {
        private readonly CompositionContainer container;

        public ViewFactory(CompositionContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Throws when no view, or more than one, is exported under that name.
        /// </summary>
        public T GetView(string viewName)
        {
            return container.GetExportedValue<T>(viewName);
        }
    }
}
