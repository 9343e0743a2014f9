/*
 * Resolves a single MEF export of type T by composing a throwaway holder whose only import is a T
 * property, then returning that property.
 */
using System.ComponentModel.Composition;

namespace Galmeria.VideoFrameExplorer.Common
{
    public class CompositionContainer
    {
        private readonly ICompositionService _service;

        public CompositionContainer(ICompositionService service)
        {
            _service = service;
        }

        public T GetExportedValue<T>()
        {
            var factory = new FactoryProvider<T>();

            // SatisfyImportsOnce fills the import without registering the holder for
            // recomposition.
            AttributedModelServices.SatisfyImportsOnce(_service, factory);

            return factory.Value;
        }

        private class FactoryProvider<T>
        {
            [Import]
            public T Value { get; set; }
        }
    }
}
