/*
 * Base for view models. It adds property-change notification from NotificationObject and three
 * services that MEF sets through the Import attributes when the object is composed. Until then the
 * properties stay null.
 */
namespace Galmeria.VideoFrameExplorer.Common
{
    using System.ComponentModel.Composition;

    using Microsoft.Practices.Prism.ViewModel;

    using Galmeria.DotNetExtras.WPF.MefDialogService;
    using Galmeria.VideoFrameExplorer.Video;

    public class ViewModelBase : NotificationObject
    {
        [Import]
        public IViewService ViewService { get; set; }

        [Import]
        public IVideoService VideoService { get; set; }

        [Import]
        public ICompositionService CompositionService { get; set; }
    }
}
