/*
 * Backs the Frame ribbon tab. It works on the Frames collection of the ThumbnailData it is built
 * with, and treats the frames whose IsSelected flag is set as the current selection. Save, delete,
 * copy and selection commands act on that selection. Their can-execute predicates are re-queried
 * on every collection or element change. Frame extraction and multi-frame saving run as async
 * commands inside TabViewModel's progress dialog, and edits made while the tab is selected flag
 * the thumbnail for refresh.
 */
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;
using Galmeria.VideoFrameExplorer.Common.AsyncCommands;
using Galmeria.VideoFrameExplorer.ViewModel.Dialogs;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using Galmeria.VideoFrameExplorer.Common.Thumbnails;

namespace Galmeria.VideoFrameExplorer.ViewModel
{
    /// <summary>
    /// Exported so MEF can pass it to MainViewModel's importing constructor.
    /// </summary>
    [Export]
    public class FrameTabViewModel : TabViewModel
    {
        /// <summary>
        /// Holds the video path and the frame list; Frames reads through it, so this class keeps no
        /// frame collection of its own.
        /// </summary>
        private ThumbnailData thumbnailData;
        private Uri videoSource;
        /// <summary>
        /// Backs IsZoomPanelOpen; within this class only ShowZoom changes it, and only to true.
        /// </summary>
        private bool isZoomPanelOpen;

        [ImportingConstructor]
        public FrameTabViewModel(ThumbnailData thumbnailData)
        {
            // Must be assigned before the event subscriptions below, because Frames reads
            // thumbnailData and would be null otherwise.
            this.thumbnailData = thumbnailData;

            // Can-execute rules: Copy needs exactly one selected frame, SelectAll needs at least
            // one unselected, SelectNone at least one selected.
            SaveCommand = new DelegateCommand(Save, IsAnyFrameSelected);
            DeleteCommand = new DelegateCommand(Delete, IsAnyFrameSelected);
            CopyCommand = new DelegateCommand(Copy, () => SelectedFrames.Count == 1);
            // Example: with 5 frames and 3 selected, 3 != 5 enables SelectAll; with 5 selected it
            // is disabled, and an empty list (0 == 0) disables it too.
            SelectAllCommand = new DelegateCommand(SelectAll, () => SelectedFrames.Count != Frames.Count);
            SelectNoneCommand = new DelegateCommand(SelectNone, () => SelectedFrames.Count != 0);
            // Has no can-execute predicate, so it stays enabled even with no frames, where it does
            // nothing.
            InvertSelectionCommand = new DelegateCommand(InverseSelection);

            AutoFrameExtractCommand = new DelegateCommand(AutoFrameExtract);
            // The view supplies a nullable TimeSpan as the command parameter.
            ExtractFrameCommand = new DelegateCommand<TimeSpan?>(ExtractFrame);

            ShowZoomCommand = new DelegateCommand(ShowZoom);

            // Element-level changes such as IsSelected toggles must requery commands; a plain
            // collection change alone would not.
            Frames.CollectionOrElementChanged += Frames_CollectionOrElementChanged;

            // A second subscription, used only to flag the thumbnail for refresh.
            Frames.CollectionChanged += Frames_CollectionChanged;
        }

        void Frames_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only user edits while this tab is selected mark the thumbnail stale; Reset (Clear)
            // is ignored so clearing for a new video does not trigger a refresh.
            if(IsTabSelected && e.Action != NotifyCollectionChangedAction.Reset)
                thumbnailData.NeedRefresh = true;
        }

        void Frames_CollectionOrElementChanged()
        {
            // Each call makes bound controls re-run the predicates set in the constructor, and
            // most of those rebuild SelectedFrames by scanning every frame.
            SaveCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            CopyCommand.RaiseCanExecuteChanged();
            SelectAllCommand.RaiseCanExecuteChanged();
            SelectNoneCommand.RaiseCanExecuteChanged();
            InvertSelectionCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand CopyCommand { get; private set; }
        public DelegateCommand SelectAllCommand { get; private set; }
        public DelegateCommand SelectNoneCommand { get; private set; }
        public DelegateCommand InvertSelectionCommand { get; private set; }

        public DelegateCommand AutoFrameExtractCommand { get; private set; }

        public DelegateCommand ShowZoomCommand { get; private set; }
        public DelegateCommand<TimeSpan?> ExtractFrameCommand { get; private set; }
        public ObservableCollectionEx<VideoFrameViewModel> Frames
        {
            // Returns the ThumbnailData collection itself, so Clear, Remove and the extraction
            // commands all change the same list.
            get { return thumbnailData.Frames; }
        }

        /// <summary>
        /// Builds a fresh list on every read, so callers take a snapshot before iterating or
        /// removing.
        /// </summary>
        private List<VideoFrameViewModel> SelectedFrames
        {
            get { return Frames.Where(x => x.IsSelected).ToList(); }
        }

        public Uri VideoSource
        {
            get
            {
                return videoSource;
            }
            set
            {
                if (videoSource != value)
                {
                    videoSource = value;
                    RaisePropertyChanged(() => VideoSource);
                }
            }
        }

        public bool IsZoomPanelOpen
        {
            get
            {
                return isZoomPanelOpen;
            }
            set
            {
                if (isZoomPanelOpen != value)
                {
                    isZoomPanelOpen = value;
                    RaisePropertyChanged(() => IsZoomPanelOpen);
                }
            }
        }

        private void Save()
        {
            // Read once, so the count checks and First() below see the same selection.
            var selectedFrames = SelectedFrames;

            // One frame goes through a save-file dialog; two or more go to a chosen folder under a
            // progress dialog; none does nothing.
            if (selectedFrames.Count == 1)
            {
                var saveFileDialog = ViewService.GetSaveFileDialog();

                saveFileDialog.Filter = "Image (*.png)|*.png";
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.FileName = "New name.png";
                saveFileDialog.InitialDirectory = GetInitialDirectory();
                // Restores the process's current directory after the dialog closes.
                saveFileDialog.RestoreDirectory = true;

                if (saveFileDialog.ShowDialog())
                    selectedFrames.First().SaveAsPNG(saveFileDialog.FileName);
            }
            else if (selectedFrames.Count > 1)
            {
                var folderBrowserDialog = ViewService.GetFolderBrowserDialog();

                folderBrowserDialog.SelectedPath = GetInitialDirectory();

                if (folderBrowserDialog.ShowDialog())
                {
                    var saveFramesCommand = new SaveFramesCommand(folderBrowserDialog.SelectedPath, SelectedFrames);

                    // The dialog result is ignored, so a cancelled save leads to no further step
                    // here.
                    ShowProgress(saveFramesCommand, "Save Frames");
                }
            }
        }

        /// <summary>
        /// Example: a FilePath of C:\videos\clip.mp4 gives C:\videos.
        /// </summary>
        private string GetInitialDirectory()
        {
            // Defaults dialogs to the video's own folder.
            return Path.GetDirectoryName(thumbnailData.FilePath);
        }

        private bool IsAnyFrameSelected()
        {
            // Any stops at the first selected frame, without building a list as SelectedFrames
            // does.
            return Frames.Any(x => x.IsSelected);
        }

        private void Delete()
        {
            // Iterates the snapshot list, so removing from Frames during the loop is allowed.
            SelectedFrames.ForAll(frame => Frames.Remove(frame));
        }

        private void Copy()
        {
            var frame = SelectedFrames.FirstOrDefault();

            // FirstOrDefault gives null when nothing is selected, so a direct Execute call with no
            // selection does nothing.
            if (frame != null)
                Clipboard.SetImage(frame.Image);
        }

        private void SelectAll()
        {
            Frames.ForAll(frame => frame.IsSelected = true);
        }

        private void SelectNone()
        {
            Frames.ForAll(frame => frame.IsSelected = false);
        }

        private void InverseSelection()
        {
            // Example: flags [true, false, false] become [false, true, true].
            Frames.ForAll(frame => frame.IsSelected = !frame.IsSelected);
        }

        private void AutoFrameExtract()
        {
            // Created by hand and shown as a dialog; only its FrameCount is read after OK.
            var extractFrameViewModel = new ExtractFrameViewModel();

            if (ViewService.ShowDialog(ViewNames.ExtractFrameDialog, extractFrameViewModel) == ViewModelDialogResult.OK)
            {
                // OK clears existing frames before extraction; Cancel keeps them and new frames
                // are added alongside.
                if (ViewService.ShowMessageBox("Clear frame(s) already exists?", null, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    Frames.Clear();

                // Gets Frames directly, so extracted frames are added to the same list the tab
                // shows.
                var command = new FrameAutoGeneratingCommand(base.VideoService, thumbnailData.FilePath, extractFrameViewModel.FrameCount, Frames);

                ShowProgress(command, "Extracting Frames");
            }
        }

        private void ShowZoom()
        {
            // Only opens the panel; within this class nothing sets it back to false.
            IsZoomPanelOpen = true;
        }

        private void ExtractFrame(TimeSpan? position)
        {
            // The command parameter must be non-null; position.Value throws otherwise.
            var command = new FrameGeneratingCommand(VideoService, thumbnailData.FilePath, position.Value, Frames);

            // Runs a single-frame extraction at the given position under the progress dialog; the
            // result is discarded.
            ShowProgress(command, "Extracting Frame");
        }
    }
}
