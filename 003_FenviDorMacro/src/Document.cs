/*
 * Edits one macro's source in an AvalonEdit TextEditor kept in step with its MacroInfo model, and
 * holds the open documents in a collection with one active. A Document decrypts the macro if
 * needed, opens an edit on the model and loads the source. Each text change copies the text back,
 * marks the document dirty and refreshes the Can* flags its context menu binds to. Save encrypts
 * and persists, while Close may prompt and then removes the document from the Documents that set
 * its Parent. Ctrl+click raises wizard events, and a dropped MacroAddressInfo inserts its alias.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using System.Windows.Controls.Primitives;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Macro;
using FenviDor.Models;
using System.Collections.Generic;


using GongSolutions.Wpf.DragDrop;
using Torvoto.Presentation.Services;
using FenviDor.Hmi.Models.Macro;
using System.Windows.Media;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Macro
{
    /// <summary>
    /// 宏文档类
    /// </summary>
    public class Document : INotifyPropertyChanged, IDropTarget
    {
        public TextEditor CodeBox { get; set; }
      
        /// <summary>
        /// 宏模型
        /// </summary>
        public MacroInfo Model { get; private set; }

        /// <summary>
        /// This is set by Documents.InsertItem; Close removes the document from it when it is
        /// non-null.
        /// </summary>
        public Documents Parent { get; set; }

        //文档是否被修改
        public string IsDirty
        {
            // Holds "*" while there are unsaved edits and "" otherwise; Close and Save test for
            // "*" rather than for a bool.
            get { return _isDirty; }
            set
            {
                _isDirty = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsDirty"));
            }
        }
        //文档行数
        private int _lineCount;
        public int LineCount
        {
            get { return _lineCount; }
            set
            {
                _lineCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LineCount"));
            }
        }
        /// <summary>
        /// This is the shared raise helper for every property of this class; it does nothing when
        /// there are no subscribers.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

       //文档修改状态
        private string _isDirty = "";

        /// <summary>
        /// 以传入的宏模型初始化文档
        /// </summary>
        /// <param name="m"></param>
        public Document(MacroInfo m)
        {
            // With no open project the constructor returns here, leaving Model and CodeBox null.
            if (HmiServices.ProjectService.CurrentProject == null) return;
            var mcs = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
            // The source is decrypted only when the config service reports that this macro's
            // UniqueId has not been decrypted yet.
            var isDec = mcs.HasDecrypted(m.UniqueId);
            if (!isDec)
                MacroService.DecrypteCurrentMacro(m,mcs);

            Model = m;
            // Any exception from BeginEdit is discarded, and construction goes on with the model
            // as it is.
            try
            {
                Model.BeginEdit();
            }
            catch (Exception)
            {
            }
            CodeBox = new TextEditor();
            CodeBox.FontFamily = new FontFamily("Consolas, Courier New");
            CodeBox.FontSize = 13;
            CodeBox.PreviewMouseLeftButtonDown += CodeBox_MouseLeftButtonDown;
            CodeBox.KeyDown += new KeyEventHandler(CodeBox_KeyDown);
            // The document is its own drop handler, so DragOver and Drop below decide what may be
            // dropped on the editor.
            GongSolutions.Wpf.DragDrop.DragDrop.SetDropHandler(CodeBox, this);
            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(CodeBox, true);
            //使文本编辑器具有代码高亮显示
            this.CodeBox.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("C++");
            this.CodeBox.ShowLineNumbers = true;
            // The handler is attached before the source is loaded, so loading it runs
            // Document_TextChanged once. That sets LineCount and the undo flags and marks the
            // model for rebuild, and it also marks the document dirty, which is why IsDirty is
            // reset to empty further down.
            this.CodeBox.Document.TextChanged += new EventHandler(Document_TextChanged);
            this.CodeBox.Document.Text = Model.SourceCode;
            this.BindingContextMenu();
            // Clearing the undo stack keeps the initial load from being undone as an edit.
            this.CodeBox.Document.UndoStack.ClearAll();
            this.CodeBox.TextArea.SelectionChanged += new EventHandler(TextArea_SelectionChanged);
            IsDirty = "";
            CodeBox.SelectionStart = 0;
        }

        void CodeBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Only a left click with exactly Ctrl held is handled (Ctrl+Shift does not match); other
        /// clicks fall through to the editor.
        /// </summary>
        void CodeBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)  //Ctrl按下，并点击左键，为添加宏地址
            {
                int pos;
                int offset;
                int endPos;
                var clickPosition = CodeBox.GetPositionFromPoint(e.GetPosition(CodeBox));
                // This is null when no text position lies under the click.
                if (clickPosition == null)
                {
                    return;
                }
                var line = CodeBox.Document.GetLineByNumber(clickPosition.Value.Line);
                pos = CodeBox.Document.GetOffset(clickPosition.Value.Line, clickPosition.Value.Column);//选中的位置
                var lineText = CodeBox.Document.GetText(line.Offset, line.Length);
                // The click is converted to an index within the line text; for example, a line
                // starting at document offset 120 clicked at offset 127 gives index 7.
                string macroAddressAliasName = MacroCompiler.ExtractAddressAlias(lineText, (pos - line.Offset), out offset, out endPos);
                // An address alias takes precedence, and the function name is tried only when no
                // alias is found at that index.
                if (macroAddressAliasName != null)
                {
                    OnInvokeAddressAliasWizard(new TextExtractionEventArgs(macroAddressAliasName));
                    // Handling the preview event keeps the editor from also processing this click.
                    e.Handled = true;
                    return;
                }
                string functionName = MacroCompiler.ExtractFunctionName(lineText, (pos - line.Offset), out offset, out endPos);
                if (functionName != null)
                {
                    OnInvokeFunctionHelperWizard(new TextExtractionEventArgs(functionName));
                    e.Handled = true;
                }
            }
        }

        public event EventHandler<TextExtractionEventArgs> InvokeAddressAliasWizard;
        public event EventHandler<TextExtractionEventArgs> InvokeFunctionHelperWizard;

        /// <summary>
        /// The delegate is copied to a local before the null check, so the check and the call see
        /// the same handler list.
        /// </summary>
        public void OnInvokeFunctionHelperWizard(TextExtractionEventArgs e)
        {
            EventHandler<TextExtractionEventArgs> handler = InvokeFunctionHelperWizard;
            if (handler != null) handler(this, e);
        }

        private void OnInvokeAddressAliasWizard(TextExtractionEventArgs e)
        {
            EventHandler<TextExtractionEventArgs> handler = InvokeAddressAliasWizard;
            if (handler != null) handler(this, e);
        }

        void TextArea_SelectionChanged(object sender, EventArgs e)
        {
            // Cut and Copy are enabled exactly when something is selected; the context menu binds
            // to these flags.
            if (CodeBox.SelectionLength == 0)
            {
                this.CanCopy = false;
                this.CanCut = false;
            }
            else
            {
                this.CanCopy = true;
                this.CanCut = true;
            }
        }

        /// <summary>
        /// 绑定右键命令菜单
        /// </summary>
        public void BindingContextMenu()
        {
            // Each IsEnabled binding uses this document as its Source, so the items follow the
            // Can* properties through PropertyChanged; Paste and Select All have no binding and
            // remain enabled.
            ContextMenu menu = new ContextMenu();
            //绑定撤销
            MenuItem undo = new MenuItem();
            undo.Click += Undo;
            undo.SetBinding(MenuItem.IsEnabledProperty, new Binding("CanUndo") { Source = this });
            undo.Header = StringParser.Parse("${res:MacroEdit_Undo}");
            //绑定重做
            MenuItem redo = new MenuItem();
            redo.Click += Redo;
            redo.SetBinding(MenuItem.IsEnabledProperty, new Binding("CanRedo") { Source = this });
            redo.Header = StringParser.Parse("${res:MacroEdit_Redo}");
            //绑定剪切
            MenuItem cut = new MenuItem();
            cut.Click += Cut;
            cut.SetBinding(MenuItem.IsEnabledProperty, new Binding("CanCut") { Source = this });
            cut.Header = StringParser.Parse("${res:MacroEdit_Cut}");
            //绑定复制
            MenuItem copy = new MenuItem();
            copy.Click += Copy;
            copy.SetBinding(MenuItem.IsEnabledProperty, new Binding("CanCopy") { Source = this });
            copy.Header = StringParser.Parse("${res:MacroEdit_Copy}");
            //绑定粘贴
            MenuItem paste = new MenuItem();
            paste.Click += Paste;
            paste.Header = StringParser.Parse("${res:MacroEdit_Paste}");
            //绑定全选
            MenuItem selectAll = new MenuItem();
            selectAll.Click += SelectAll;
            selectAll.Header = StringParser.Parse("${res:MacroEdit_SelectAll}");
            //添加菜单项
            menu.Items.Add(undo);
            menu.Items.Add(redo);
            menu.Items.Add(new Separator());
            menu.Items.Add(cut);
            menu.Items.Add(copy);
            menu.Items.Add(paste);
            menu.Items.Add(selectAll);
            this.CodeBox.TextArea.ContextMenu = menu;
        }

        private void Document_TextChanged(object sender, EventArgs e)
        {

            // Every edit copies the whole text into the model, so the model's SourceCode matches
            // the editor even before Save; it also flags the model for rebuild.
            Model.SourceCode = CodeBox.Text;
            IsDirty = "*";
            CanRedo = CodeBox.CanRedo;
            CanUndo = CodeBox.CanUndo;
            LineCount = CodeBox.LineCount;
            Model.NeedRebuild = true;
        }

        public void Close()
        {
            // This is a non-forced close, so a dirty document prompts the user.
            Close(false);
        }

        /// <summary>
        /// 关闭文档
        /// </summary>
        /// <param name="force">关闭的方式：true 强制关闭；false 不一定强制关闭</param>
        public void Close(bool force)
        {
            // need to ask to save it
            if (IsDirty == "*")
            {
                // The result starts as No, so a forced close of a dirty document skips the prompt
                // and cancels the model's edit, discarding the changes.
                MessageBoxResult messageBoxResult = MessageBoxResult.No;
                if (!force)
                {
                    messageBoxResult = MessageService.Show(StringParser.Parse("${res:MacroEdit_QuitQuestion}") + Model.Name + "?", StringParser.Parse("${res:MacroEdit_EditMarco}"), MessageBoxButton.YesNoCancel);
                }

                // Cancel keeps the document open and unchanged.
                if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return;
                }

                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    Save();
                    // Save sets IsDirty back to "*" when it catches an exception, and that is what
                    // this test detects.
                    if (IsDirty == "*")
                    {
                        // A failed save keeps the document open with its edits.
                        return;
                    }
                    // Save has already applied the model's edit and opened a new one; this applies
                    // that new edit too.
                    Model.ApplyEdit();
                }

                if (messageBoxResult == MessageBoxResult.No)
                {
                    Model.CancelEdit();
                }
            }

            // Clean documents reach here directly, and removal only happens when the document
            // belongs to a Documents collection.
            if (Parent != null)
            {
                Parent.Remove(this);
            }
        }

        /// <summary>
        /// 保存修改后的文档
        /// </summary>
        public void Save()
        {
            try
            {
                // The marker is cleared first, so the document reads clean when no project is
                // open; a failed save marks it dirty again and is logged.
                IsDirty = "";
                // The editor text is copied to the model even when no project is open.
                Model.SourceCode = CodeBox.Document.Text;

                //持久化宏
                if (HmiServices.ProjectService.CurrentProject == null)
                {
                    return;
                }
                var mcs = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
                // The order is: encrypt the source, apply the pending edit, persist, then
                // BeginEdit again, so later changes belong to a fresh edit that Close can apply or
                // cancel.
                MacroService.EncrypteCurrentMacro(Model,mcs);
                Model.ApplyEdit();
                Model.Save();

                //重新进入编辑状态
                Model.BeginEdit();
            }
            catch (Exception ex)
            {
                IsDirty = "*";
                LoggingService.Error("FenviDor.Macro.Document.Save() Failed", ex);
            }
        }

        /// <summary>
        /// 在文档中查找字符串
        /// </summary>
        /// <param name="text">被搜索字符串</param>
        /// <param name="dir">正向反向搜索选项</param>
        /// <returns>搜索是否成功</returns>
        public bool Search(string text, SearchDirection dir)
        {
            int indexOf = -1;
            // An empty document never matches.
            if (string.IsNullOrEmpty(CodeBox.Text))
            {
                return false;
            }
            //正向查找
            if (dir == SearchDirection.Backward)
            {
                // With Backward, the text is scanned from one past the selection start toward the
                // end, clamped to the last index. With length 10, SelectionStart 3 starts at 4 and
                // SelectionStart 9 starts at 9.
                indexOf = CodeBox.Text.IndexOf(text, CodeBox.SelectionStart >= CodeBox.Text.Length - 1 ? CodeBox.Text.Length - 1 : CodeBox.SelectionStart + 1);
            }
            else
            {//反向查找
                // Otherwise only the text before the selection start is searched and the last
                // match wins, so a match must end at or before SelectionStart.
                indexOf = CodeBox.Text.Substring(0, CodeBox.SelectionStart).LastIndexOf(text);
            }
            if (indexOf != -1)
            {
                // A hit is selected, which moves the starting point for the next call.
                CodeBox.Select(indexOf, text.Length);
                return true;
            }
            return false;
        }

        bool _canUndo;
        public bool CanUndo
        {
            get
            {
                return _canUndo;
            }
            set
            {
                _canUndo = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CanUndo"));
            }
        }

        public void Undo(object sender, RoutedEventArgs e)
        {
            this.CodeBox.Undo();
            // Both flags are re-read after every undo or redo because either operation can change
            // both.
            CanUndo = CodeBox.CanUndo;
            CanRedo = CodeBox.CanRedo;
        }

        bool _canRedo;
        public bool CanRedo
        {
            get
            {
                return _canRedo;
            }
            set
            {
                _canRedo = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CanRedo"));
            }
        }

        public void Redo(object sender, RoutedEventArgs e)
        {
            this.CodeBox.Redo();
            CanUndo = CodeBox.CanUndo;
            CanRedo = CodeBox.CanRedo;
        }
        bool _canCut;
        public bool CanCut
        {
            get { return _canCut; }
            set { _canCut = value; OnPropertyChanged(new PropertyChangedEventArgs("CanCut")); }
        }

        public void Cut(object sender, RoutedEventArgs e)
        {
            this.CodeBox.Cut();
        }

        bool _canCopy;
        public bool CanCopy
        {
            get { return _canCopy; }
            set { _canCopy = value; OnPropertyChanged(new PropertyChangedEventArgs("CanCopy")); }
        }

        public void Copy(object sender, RoutedEventArgs e)
        {
            this.CodeBox.Copy();
        }

        public void Paste(object sender, RoutedEventArgs e)
        {
            this.CodeBox.Paste();
        }

        public void SelectAll(object sender, RoutedEventArgs e)
        {
            this.CodeBox.SelectAll();
        }


        #region IDropTarget Members

        void IDropTarget.DragOver(DropInfo dropInfo)
        {
            // Only MacroAddressInfo data is accepted; anything else gets no drop effect.
            MacroAddressInfo maInfo = dropInfo.Data as MacroAddressInfo;

            // The adorner is cleared first so that every rejected case below ends with no adorner.
            dropInfo.DropTargetAdorner = null; // Don't show the drop adorner.
            if (maInfo!=null)
            {
                TextEditor te = dropInfo.VisualTarget as TextEditor;
                if (te == null)
                {
                    dropInfo.Effects = DragDropEffects.None;
                    return;
                }
                TextViewPosition? position = te.GetPositionFromPoint(dropInfo.DragEventArgs.GetPosition(te));
                if (!position.HasValue)
                {
                    dropInfo.Effects = DragDropEffects.None;
                    return;
                }
                int offset = te.Document.GetOffset(position.Value.Line, position.Value.Column);
                // Moving the caret to the pointer on each DragOver decides where Drop will insert,
                // since Drop uses CaretOffset.
                te.CaretOffset = offset;
                dropInfo.DropTargetAdorner = typeof(DropTargetInsertionAdorner);
                dropInfo.Effects = DragDropEffects.Copy;
            }
            else
            {
                dropInfo.Effects = DragDropEffects.None;
            }
        }

        void IDropTarget.Drop(DropInfo dropInfo)
        {
            MacroAddressInfo maInfo = dropInfo.Data as MacroAddressInfo;
            if (maInfo != null)
            {
                InsertMacroAddressAtCurrentOffset(maInfo);
            }
        }

        #endregion

        private void InsertMacroAddressAtCurrentOffset(MacroAddressInfo ma)
        {
            // Inserts the alias text at the caret that DragOver last placed; the insert raises
            // TextChanged, so the document turns dirty.
            this.CodeBox.Document.Insert(this.CodeBox.CaretOffset, ma.MacroAliasString);
        }
    }

    /// <summary>
    /// Carries the text found under a Ctrl+click to the wizard event handlers.
    /// </summary>
    public class TextExtractionEventArgs : EventArgs
    {
        public string Text { get; set; }

        public TextExtractionEventArgs(string addressAliasName)
        {
            this.Text = addressAliasName;
        }
    }

    /// <summary>
    /// 宏文档集合类
    /// </summary>
    public class Documents : ObservableCollection<Document>, INotifyPropertyChanged
    {
        public Documents()
        {
        }

        private int _activeDocIndex;
        /// <summary>
        /// This is the index of the active document, with -1 meaning none. Setting it also updates
        /// ActiveDoc, and any other value outside the collection's range makes the indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int ActiveDocIndex
        {
            get { return _activeDocIndex; }
            set
            {
                _activeDocIndex = value;
                if (_activeDocIndex != -1)
                {
                    ActiveDoc = this[_activeDocIndex];
                }
                else
                {
                    ActiveDoc = null;
                }

                OnPropertyChanged(new PropertyChangedEventArgs("ActiveDocIndex"));
            }
        }
        /// <summary>
        /// IndexOf returns -1 for a document not in the collection, which clears the active
        /// document.
        /// </summary>
        public void ActiveDocs(Document doc)
        {
            ActiveDocIndex = IndexOf(doc);
        }
        /// <summary>
        /// Returns the first open document whose Model == mi, or null when the macro is not open.
        /// </summary>
        public Document FindDocument(MacroInfo mi)
        {
            foreach (Document doc in this)
            {
                if (doc.Model == mi)
                {
                    return doc;
                }
            }
            return null;
        }
        protected override void InsertItem(int index, Document item)
        {
            base.InsertItem(index, item);
            // Setting Parent here is what lets Document.Close remove the document from this
            // collection.
            item.Parent = this;
        }

        private Document _activeDoc;
        public Document ActiveDoc
        {
            get
            {
                return _activeDoc;
            }
            set
            {
                _activeDoc = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ActiveDoc"));
            }
        }

        public new void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Because the class lists INotifyPropertyChanged again, this public event is the one
        /// interface subscribers attach to, and it carries the ActiveDoc and ActiveDocIndex
        /// notices.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
    }

}
