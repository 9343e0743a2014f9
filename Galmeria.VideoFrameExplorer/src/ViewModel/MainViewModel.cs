/*
 * Coordinates four tabs around one shared ThumbnailData. The constructor wires the New tab's
 * Generated event and the other tabs' NewClick events, then puts the tabs into the new-file state.
 * Loaded runs next: it selects the New tab, initializes every tab, optionally shows a group
 * dialog, and then defers OpenNewFile. Generated switches to the processing state. NewClick resets
 * the data for a new path and goes back to the new-file state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using Galmeria.VideoFrameExplorer.Common;
using Microsoft.Practices.Prism.Commands;
using Galmeria.VideoFrameExplorer.Common.Providers.Interfaces;
using System.Windows.Threading;

namespace Galmeria.VideoFrameExplorer.ViewModel
{
    [Export]
    public class MainViewModel : ViewModelBase
    {
        private ThumbnailData thumbnailData;

        public DelegateCommand LoadedCommand { get; private set; }
        public NewTabViewModel NewTabViewModel { get; private set; }
        public HomeTabViewModel HomeTabViewModel { get; private set; }
        public FrameTabViewModel FrameTabViewModel { get; private set; }
        public FileTabViewModel FileTabViewModel { get; private set; }

        private ISettingProvider settingProvider { get; set; }

        private List<TabViewModel> tabs = new List<TabViewModel>();

        [ImportingConstructor]
        public MainViewModel(ThumbnailData thumbnailData,
                             FileTabViewModel fileTabViewModel,
                             NewTabViewModel newTabViewModel,
                             HomeTabViewModel homeTabViewModel,
                             FrameTabViewModel frameTabViewModel,
                             ISettingProvider settingProvider)
        {
            LoadedCommand = new DelegateCommand(Loaded);
            this.thumbnailData = thumbnailData;
            this.NewTabViewModel = newTabViewModel;
            this.HomeTabViewModel = homeTabViewModel;
            this.FrameTabViewModel = frameTabViewModel;
            this.FileTabViewModel = fileTabViewModel;

            // The order of this list sets the order in which Loaded calls OnInit.
            tabs.AddRange(new TabViewModel[] { NewTabViewModel, HomeTabViewModel, FrameTabViewModel, FileTabViewModel });

            // The New tab's NewClick is left unsubscribed; its Generated event is handled instead.
            NewTabViewModel.Generated += Generated;
            HomeTabViewModel.NewClick += NewClick;
            FrameTabViewModel.NewClick += NewClick;
            FileTabViewModel.NewClick += NewClick;

            this.settingProvider = settingProvider;

            // Runs before Loaded, so the Home and Frame tabs start hidden.
            SetNewVideoInfoFillingState();
        }

        private void Loaded()
        {
            NewTabViewModel.Selected();

            foreach (var tab in tabs)
                tab.OnInit();

            if (settingProvider.ShowFacebookDialog)
            {
                // Builds a container over CompositionService to resolve the dialog view model.
                var facebookGroupViewModel = new CompositionContainer(CompositionService).GetExportedValue<Dialogs.FacebookGroupViewModel>();

                ViewService.ShowDialog(ViewNames.FacebookGroupDialog, facebookGroupViewModel);
            }

            // The timer fires once: the tick handler stops it before calling OpenNewFile. This
            // runs the call on the dispatcher after Loaded has returned.
            var timer = new DispatcherTimer();

            timer.Interval = TimeSpan.FromMilliseconds(1);

            timer.Tick += (x, y) =>
            {
                timer.Stop();

                NewTabViewModel.OpenNewFile();
            };

            timer.Start();
        }

        private void Generated(BitmapSource thumbnailImage)
        {
            HomeTabViewModel.ThumbnailImage = thumbnailImage;
            // FilePath must be an absolute path here. For example, C:\v.mp4 becomes a file URI,
            // while an empty or relative path makes the Uri constructor throw UriFormatException.
            FrameTabViewModel.VideoSource = new Uri(thumbnailData.FilePath);

            SetVideoProcessingState();
        }

        private void NewClick(string path)
        {
            // Clear blanks the path, frames and caption first, so the new path set next is the
            // only value left from this call. The layout stays as it was.
            thumbnailData.Clear();
            thumbnailData.FilePath = path;
            NewTabViewModel.Selected();

            SetNewVideoInfoFillingState();
        }

        /// <summary>
        /// Hides the New tab and shows Home and Frame, then selects Home, which triggers its
        /// OnTabSelected hook. Neither state method touches the File tab's visibility.
        /// </summary>
        private void SetVideoProcessingState()
        {
            NewTabViewModel.IsTabVisible = false;
            HomeTabViewModel.IsTabVisible = true;
            FrameTabViewModel.IsTabVisible = true;
            HomeTabViewModel.IsTabSelected = true;
        }

        private void SetNewVideoInfoFillingState()
        {
            // Selecting the New tab triggers its OnTabSelected hook before the Home and Frame tabs
            // are hidden.
            NewTabViewModel.IsTabSelected = true;
            NewTabViewModel.IsTabVisible = true;
            HomeTabViewModel.IsTabVisible = false;
            FrameTabViewModel.IsTabVisible = false;
        }
    }
}
