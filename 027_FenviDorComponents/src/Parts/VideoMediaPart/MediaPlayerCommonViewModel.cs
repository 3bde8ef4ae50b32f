/*
 * Backs the screen that edits a media player's list of media files and its chosen file source. The
 * constructor loads the source choices and, if the model has no source, picks the first key.
 * Commands are created on first access and route to private handlers. Add opens a file dialog and
 * asks before importing a file whose name is already listed. Remove asks for confirmation, preview
 * opens the original path through the shell, and move up or down reorders the model's MediaFiles
 * while keeping the moved item selected. Errors from adding or previewing are shown in message
 * boxes and not rethrown.
 */
using Csla.Xaml;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Models;
using FenviDor.View;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using System.Diagnostics;
using ICSharpCode.Core;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    public class MediaPlayerCommonViewModel : ScreenBase<MediaPlayerCommonInfo>
    {
        private ICommand addFileCommand;
        private ICommand removeFileCommand;
        private ICommand previewFileCommand;
        /// <summary>
        /// Backing field for SelectedMediaFile; the move commands set it after each move.
        /// </summary>
        private MediaFileItem selectedMediaFile;

        public MediaPlayerCommonViewModel(MediaPlayerCommonInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerCommonViewModel.DisplayName}");
            // Must be fetched before the defaulting below, which reads the first key from it.
            MediaFileSourceCollection = FenviDor.Components.DataSource.MediaFileSourceCollection.Fetch();
            this.Model = info;
            // Whitespace-only counts as unset, so " " is replaced as well.
            if (string.IsNullOrWhiteSpace(this.Model.MediaFileSource))
            {
                // If the collection is empty, FirstOrDefault gives null and the source stays
                // unset.
                this.Model.MediaFileSource = MediaFileSourceCollection.Select(x => x.Key).FirstOrDefault();
            }
        }

        public MediaFileSourceCollection MediaFileSourceCollection
        {
            get;
            private set;
        }

        protected override object CreateView()
        {
            return new MediaPlayerCommonView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        #region Command
        public ICommand AddFileCommand
        {
            get
            {
                // Created once and then reused, so every binding gets the same command instance.
                return this.addFileCommand ??
                    (this.addFileCommand = new DelegateCommand(this.AddMediaFile));
            }
        }

        public ICommand RemoveFileCommand
        {
            get
            {
                // The can-execute check rejects a null parameter, so the command does nothing
                // without a list item.
                return this.removeFileCommand ??
                    (this.removeFileCommand = new DelegateCommand<MediaFileItem>(
                        x => this.RemoveMediaFile(x),
                        x => x != null));
            }
        }

        public ICommand PreviewFileCommand
        {
            get
            {
                return this.previewFileCommand ??
                    (this.previewFileCommand = new DelegateCommand<MediaFileItem>(
                        x => this.PreviewMediaFile(x),
                        x => x != null));
            }
        }

        private void PreviewMediaFile(MediaFileItem file)
        {
            try
            {
                // Process.Start opens the stored original path with its associated application, so
                // the file must still exist at that path on this machine.
                Process.Start(file.OriginalFilePath);
            }
            catch (System.IO.FileNotFoundException)
            {
                // A missing file gets its own message; every other failure shows the exception
                // text.
                MessageService.Show("找不到原文件，您只能在执行导入操作的计算机上进行预览。", "预览文件出错",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageService.Show(ex.Message, "预览文件出错",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void RemoveMediaFile(MediaFileItem file)
        {
            // No is the default button, so pressing Enter at once does not delete the file.
            if (MessageService.Show(
                string.Format("确认删除文件'{0}'？", file.FileName),
                "删除条目",
                MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                this.Model.RemoveMediaFile(file);
            }
        }

        private void AddMediaFile()
        {
            OpenFileDialog sfd = new OpenFileDialog();
            // Offers three filter entries, one each for .avi, .mp3 and .mpg files.
            sfd.Filter = "AVI|*.avi|MP3|*.mp3|MPG|*.mpg";
            // ShowDialog returns a nullable bool; Cancel, or a null result, ends here without
            // changes.
            if (sfd.ShowDialog() != true)
            {
                return;
            }
            try
            {
                // Only the bare file name is compared, so the same name from another folder still
                // counts as a duplicate. The model always receives the full path, sfd.FileName.
                if (Model.MediaFiles.Any(x => x.FileName == sfd.SafeFileName))
                {
                    // The default answer is No, so the duplicate is imported only on an explicit
                    // Yes.
                    if (MessageBoxResult.Yes == MessageService.Show(
                        "列表中已存在相同文件名的条目，是否继续导入？",
                        "确认导入",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Information,
                        MessageBoxResult.No,
                        false))
                    {
                        Model.AddMediaFile(sfd.FileName);
                    }
                }
                else
                {
                    Model.AddMediaFile(sfd.FileName);
                }
            }
            catch (Exception ex)
            {
                MessageService.Show(ex.Message, "添加文件出错",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public MediaFileItem SelectedMediaFile
        {
            get
            {
                return this.selectedMediaFile;
            }
            set
            {
                this.selectedMediaFile = value;
                // Raises change notification so the bound list shows the new selection.
                this.NotifyOfPropertyChange(() => this.SelectedMediaFile);
            }
        }

        private ICommand moveUpCommand;

        public ICommand MoveUpCommand
        {
            get
            {
                return this.moveUpCommand ??
                    (this.moveUpCommand = new DelegateCommand<MediaFileItem>(
                        x =>
                        {
                            MoveUp(this.Model.MediaFiles, x);
                            // Selects the moved item again so that follow-up moves act on it.
                            this.SelectedMediaFile = x;
                        },
                        x => x != null && CanMoveUp(this.Model.MediaFiles, x)));
            }
        }

        private ICommand moveDownCommand;

        public ICommand MoveDownCommand
        {
            get
            {
                return this.moveDownCommand ??
                    (this.moveDownCommand = new DelegateCommand<MediaFileItem>(
                        x =>
                        {
                            MoveDown(this.Model.MediaFiles, x);
                            this.SelectedMediaFile = x;
                        },
                        x => x != null && CanMoveDown(this.Model.MediaFiles, x)));
            }
        }

        /// <summary>
        /// IndexOf gives -1 for an item that is not listed and 0 for the first item; both fail the
        /// check.
        /// </summary>
        private bool CanMoveUp(MediaFileCollection alarmEventItems, MediaFileItem alertAndEventItem)
        {
            int index = alarmEventItems.IndexOf(alertAndEventItem);
            return (index > 0);
        }

        /// <summary>
        /// Repeats the bounds check, so a call made without a can-execute check cannot move the
        /// first or an unlisted item.
        /// </summary>
        private void MoveUp(MediaFileCollection alarmEventItems, MediaFileItem alertAndEventItem)
        {
            int index = alarmEventItems.IndexOf(alertAndEventItem);
            if (index <= 0)
            {
                return;
            }
            // For example, the item at index 2 moves to index 1 and the item that was at 1 moves
            // down to 2.
            alarmEventItems.Move(index, index - 1);
        }

        /// <summary>
        /// True only while the item has a successor; in a three-item list, index 1 can move down
        /// but index 2 cannot.
        /// </summary>
        private bool CanMoveDown(MediaFileCollection alarmEventItems, MediaFileItem alertAndEventItem)
        {
            int index = alarmEventItems.IndexOf(alertAndEventItem);
            // An item not in the list gives -1 and cannot move down.
            return (index >= 0 && index < alarmEventItems.Count - 1);
        }

        private void MoveDown(MediaFileCollection alarmEventItems, MediaFileItem alertAndEventItem)
        {
            int index = alarmEventItems.IndexOf(alertAndEventItem);
            if (index < 0 || index >= alarmEventItems.Count - 1)
            {
                return;
            }
            // For example, in a three-item list the item at index 0 moves to 1; the last item is
            // stopped by the guard above.
            alarmEventItems.Move(index, index + 1);
        }
        #endregion

    }
}
