/*
 * View model for a message dialog that shows a list of messages and a button set chosen by the
 * constructor: normal, import or export. Each constructor first runs the single-list constructor,
 * which sets the defaults, and the overloads then change the visibility flags. Result starts as
 * Cancel. Skip, Override and Cancel overwrite it before the dialog closes through TryClose, while
 * OK, OpenFile and OpenFolder close it without changing Result. OpenFile and OpenFolder read
 * _path, which only the path constructor assigns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Caliburn.Micro;
using Torvoto.Annotations;
using System.Diagnostics;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Controls
{   
    /// <summary>
    /// AddressLableWizard.MessageBox的逻辑
    /// </summary>
    public sealed class AddressLableMessageBoxViewModel : Screen
    {
        #region Fields

        /// <summary>
        /// Stays null unless the path constructor runs, so the open-file and open-folder actions
        /// depend on that constructor.
        /// </summary>
        private readonly string _path;
        private List<string> _messages = new List<string>();

        #endregion

        #region Ctor
        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="message">信息列表</param>
        public AddressLableMessageBoxViewModel(IList<string> message)
        {
            // The title comes from a resource key resolved by StringParser rather than from
            // literal text.
            DisplayName = StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}");
            // A copy is stored, so the getter's punctuation rewrite never touches the caller's
            // list.
            Messages = new List<string>(message);
            // Cancel is the default outcome, so it is what callers see when the dialog closes
            // without Skip or Override.
            Result = EnumAddressLableMsgBoxResult.Cancel;
            IsNomalVisible = true;
            IsImportVisible = false;
            IsExportVisible = false;
        }

        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="message">信息列表</param>
        /// <param name="isImport">是否是导入信息框</param>
        public AddressLableMessageBoxViewModel(IList<string> message, bool isImport) : this(message)
        {
            // When isImport is false, the normal-only layout from the base constructor is kept.
            if (isImport)
            {
                IsNomalVisible = false;
                IsImportVisible = true;
                IsExportVisible = false;
            }            
        }

        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="message">信息列表</param>
        /// <param name="path">读取或保存文件的路径</param> 
        /// <param name="isNomal">是否是普通信息框</param>
        public AddressLableMessageBoxViewModel(IList<string> message, [NotNull] string path, bool isNomal) : this(message)
        {
            // The null check throws before any flags are changed.
            _path = path ?? throw new ArgumentNullException();
            if (isNomal)
            {
                IsNomalVisible = true;
                IsImportVisible = false;
                IsExportVisible = false;
            }
            else
            {
                // The export layout shows the normal buttons together with the export buttons.
                IsNomalVisible = true;
                IsImportVisible = false;
                IsExportVisible = true;
            }
        }

        #endregion

        /// <summary>
        /// 获取视图
        /// </summary>
        /// <param name="context">传入上下文</param>
        /// <returns>AddressLableMessageBoxView</returns>
        public override object GetView(object context = null) => new AddressLableMessageBoxView();

        /// <summary>
        /// 信息列表
        /// </summary>
        public List<string> Messages {
            get
            {
                if(_messages == null) { return null; }//如果消息为null
                // Only a single non-empty message is adjusted. For example "Saved," becomes
                // "Saved." and "已保存，" becomes "已保存。". The stored list is edited in place, and
                // later reads find a period and leave it alone.
                if(_messages.Count == 1 && _messages[0].Length > 0)
                {
                    string lastputper = _messages[0];
                    int len = lastputper.Length;
                    switch (lastputper[len-1])
                    {
                        case ',': //检测标点符号为逗号
                            _messages[0] = lastputper.Remove(lastputper.Length-1, 1)+ ".";
                            break;
                        case '，': //检测标点符号为全角逗号
                            _messages[0] = lastputper.Remove(lastputper.Length - 1, 1) + "。";
                            break;
                    }
                }
                return _messages;
            }
            set => _messages = value;
        }
        /// <summary>
        /// 是否显示普通信息框的按钮
        /// </summary>
        public bool IsNomalVisible { get; }

        /// <summary>
        /// 是否成功导入后侯是否显示跳转文件夹
        /// </summary>
        public bool IsImportVisible { get; }

        /// <summary>
        /// 是否成功导出后侯是否显示跳转文件夹
        /// </summary>
        public bool IsExportVisible { get; }

        /// <summary>
        /// 返回结果
        /// </summary>
        public EnumAddressLableMsgBoxResult Result { get; private set; }


        /// <summary>
        /// 打开文件
        /// </summary>
        public void OpenFile()
        {
            // Combine with one argument returns the path unchanged, so the file itself is opened.
            _= Process.Start(System.IO.Path.Combine(_path));
            TryClose(true);
        }

        /// <summary>
        /// 打开文件夹
        /// </summary>
        public void OpenFolder()
        {
            // FileInfo is used only to take the containing directory of _path, which is the folder
            // that is opened.
            System.IO.FileInfo csvPath = new System.IO.FileInfo(_path);
            ICSharpCode.SharpDevelop.Project.Commands.OpenFolder.OpenFolderInExplorer(csvPath.DirectoryName);
            TryClose(true);
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void OK()
        {
            TryClose(true);
        }


        /// <summary>
        /// 跳过
        /// </summary>
        public void Skip()
        {
            // TryClose(true) reports a positive dialog result, while Result tells Skip apart from
            // Override.
            Result = EnumAddressLableMsgBoxResult.Skip;
            TryClose(true);
        }

        /// <summary>
        /// 覆盖
        /// </summary>
        public void Override()
        {
            Result = EnumAddressLableMsgBoxResult.Override;
            TryClose(true);
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            Result = EnumAddressLableMsgBoxResult.Cancel;
            // This is the only action that closes with false.
            TryClose(false);
        }
    }

    /// <summary>
    /// 结果
    /// </summary>
    public enum EnumAddressLableMsgBoxResult
    {
        [Description("未知")] Unknow,      

        [Description("跳过")] Skip,

        [Description("覆盖")] Override,

        [Description("取消")] Cancel
    }
}
