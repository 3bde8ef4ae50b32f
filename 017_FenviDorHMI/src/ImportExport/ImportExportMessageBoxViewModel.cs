/*
 * A Caliburn.Micro screen backs an import/export message dialog. The constructors choose which
 * button groups are visible, and each one chains to the single-list constructor for the title, the
 * message copy and the default result. The action methods record a Result and close the screen.
 * OpenFile and OpenFolder rely on _path, which only the constructor with a path argument assigns.
 * The Messages getter changes the final punctuation of a lone message before the view reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Caliburn.Micro;
using ICSharpCode.SharpDevelop.Project.Commands;
using Torvoto.Presentation.Services;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.ImportExport
{
    public sealed class ImportExportMessageBoxViewModel : Screen
    {
        private readonly string _path;
        private List<string> _messages = new List<string>();

        // 普通提示框
        public ImportExportMessageBoxViewModel(IList<string> message)
        {
            DisplayName = StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}");
            // Copies the caller's list, so later edits to that list do not change the dialog.
            Messages = new List<string>(message);
            // Result starts as Cancel. OK never changes it, so a dialog closed with OK also
            // reports Cancel.
            Result = EnumAddressLableMsgBoxResult.Cancel;
            IsNomalVisible = true;
            IsImportVisible = false;
            IsExportVisible = false;
            IsOverrideVisible = false;
        }

        /// <summary>
        /// Import mode swaps the normal group for the import and override groups. When isImport is
        /// false, the plain defaults stay in place.
        /// </summary>
        public ImportExportMessageBoxViewModel(IList<string> message, bool isImport) : this(message)
        {
            if (isImport)
            {
                IsNomalVisible = false;
                IsImportVisible = true;
                IsOverrideVisible = true;
                IsExportVisible = false;
            }
        }

        /// <summary>
        /// A null path throws. Both branches keep the normal group visible, and isNomal false also
        /// shows the export group, whose actions use _path.
        /// </summary>
        public ImportExportMessageBoxViewModel(IList<string> message, [NotNull] string path, bool isNomal) : this(message)
        {
            _path = path ?? throw new ArgumentNullException();
            if (isNomal)
            {
                IsNomalVisible = true;
                IsImportVisible = false;
                IsOverrideVisible = false;
                IsExportVisible = false;
            }
            else
            {
                IsNomalVisible = true;
                IsImportVisible = false;
                IsExportVisible = true;
                IsOverrideVisible = false;
            }
        }

        /// <summary>
        /// Works like the isImport constructor, but the override group appears only when
        /// isOverrideVisible is true. Otherwise it keeps the false value set by the base
        /// constructor.
        /// </summary>
        public ImportExportMessageBoxViewModel(IList<string> message, bool isImport, bool isOverrideVisible) : this(message)
        {
            if (isImport)
            {
                IsNomalVisible = false;
                IsImportVisible = true;
                if (isOverrideVisible)
                {
                    IsOverrideVisible = true;
                }
                IsExportVisible = false;
            }
        }
        /// <summary>
        /// Returns a fresh view instance on every call rather than locating one by naming
        /// convention.
        /// </summary>
        public override object GetView(object context = null)
        {
            return new ImportExportMessageBoxView();
        }

        public List<string> Messages
        {
            get
            {
                // Only a single, non-empty message is adjusted; the length check keeps text.Length
                // - 1 from going negative. For example, "导入失败，" becomes "导入失败。" and "Failed,"
                // becomes "Failed.". The change is written back into the stored list, so later
                // reads return the already-fixed text.
                if (_messages != null && _messages.Count == 1 && _messages[0].Length > 0)
                {
                    var text = _messages[0];
                    var lastIndex = text.Length;
                    var str = text[lastIndex - 1];
                    switch (str)
                    {
                        case '，':
                            _messages[0] = text.Remove(text.Length - 1, 1) + '。';
                            break;
                        case ',':
                            _messages[0] = text.Remove(text.Length - 1, 1) + '.';
                            break;
                    }
                }
                return _messages;
            }
            set => _messages = value;
        }

        /// <summary>
        /// 普通提示框
        /// </summary>
        public bool IsNomalVisible { get; }

        /// <summary>
        /// 导入字库提示框
        /// </summary>
        public bool IsImportVisible { get; }

        /// <summary>
        /// 导出字库提示框
        /// </summary>
        public bool IsExportVisible { get; }

        /// <summary>
        /// 复盖字库提示框
        /// </summary>
        public bool IsOverrideVisible { get; }

        /// <summary>
        /// Only the action methods below change it after construction.
        /// </summary>
        public EnumAddressLableMsgBoxResult Result { get; private set; }

        public void OpenFile()
        {
            try
            {
                // Process.Start on a file path opens it with its associated program. Any failure
                // shows a message, and the finally block closes the dialog either way.
                System.Diagnostics.Process.Start(Path.Combine(_path));
            }
            catch
            {
                MessageService.Show(StringParser.Parse("${res:Exportxls.OpenFileFailed}"));
            }
            finally
            {
                TryClose(true);
            }
        }

        public void OpenFolder()
        {
            // FileInfo.DirectoryName gives the folder that contains the file, which is then opened
            // in Explorer.
            var fileInfo = new FileInfo(_path);
            ICSharpCode.SharpDevelop.Project.Commands.OpenFolder.OpenFolderInExplorer(fileInfo.DirectoryName);
            TryClose(true);
        }

        public void OK()
        {
            TryClose(true);
        }

        public void Skip()
        {
            Result = EnumAddressLableMsgBoxResult.Skip;
            TryClose(true);
        }

        public void Override()
        {
            Result = EnumAddressLableMsgBoxResult.Override;
            TryClose(true);
        }

        public void Cancel()
        {
            Result = EnumAddressLableMsgBoxResult.Cancel;
            // Cancel is the only action that closes with false.
            TryClose(false);
        }
    }
}
