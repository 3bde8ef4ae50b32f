using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using FenviDor.Workbench;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Pads.Output
{
    /// <summary>
    /// The output pad: the text of each category (build, transform, ...); the pad shows the active category.
    /// </summary>
    public sealed class OutputPad : AbstractPadContent, IOutputPad
    {
        private readonly List<Category> _categories = new List<Category>();

        private Category _active;

        private TextBox _textBox;

        private static OutputPad _instance;

        public OutputPad()
        {
            _instance = this;
        }

        /// <summary>
        /// The pad the workbench shows: its pad descriptor makes it (the constructor keeps it) on first use;
        /// a pad of its own where no workbench holds one.
        /// </summary>
        public static OutputPad Instance
        {
            get
            {
                var descriptor = _instance == null && WorkbenchSingleton.Workbench != null ? WorkbenchSingleton.Workbench.GetPad(typeof(OutputPad)) : null;
                if (descriptor != null)
                {
                    return (OutputPad)descriptor.PadContent;
                }
                return _instance ?? new OutputPad();
            }
        }

        public override object Control
        {
            get
            {
                if (_textBox == null)
                {
                    _textBox = new TextBox { IsReadOnly = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
                    Show();
                }
                return _textBox;
            }
        }

        public IOutputCategory GetOrCreateCategory(string displayName)
        {
            lock (_categories)
            {
                var category = _categories.FirstOrDefault(c => c.DisplayName == displayName);
                if (category == null)
                {
                    category = new Category(this, displayName);
                    _categories.Add(category);
                }
                return category;
            }
        }

        private void Show()
        {
            if (_textBox != null)
            {
                _textBox.Dispatcher.BeginInvoke(new System.Action(() => _textBox.Text = _active == null ? string.Empty : _active.Text));
            }
        }

        private sealed class Category : IOutputCategory
        {
            private readonly OutputPad _pad;

            private readonly StringBuilder _text = new StringBuilder();

            public Category(OutputPad pad, string displayName)
            {
                _pad = pad;
                DisplayName = displayName;
            }

            public string DisplayName { get; private set; }

            public string Text
            {
                get
                {
                    lock (_text)
                    {
                        return _text.ToString();
                    }
                }
            }

            public void AppendLine(RichText text)
            {
                lock (_text)
                {
                    _text.AppendLine(text == null ? string.Empty : text.Text);
                }
                if (_pad._active == this)
                {
                    _pad.Show();
                }
            }

            public void Clear()
            {
                lock (_text)
                {
                    _text.Clear();
                }
                if (_pad._active == this)
                {
                    _pad.Show();
                }
            }

            public void SafeActive(bool activatePad)
            {
                _pad._active = this;
                _pad.Show();
                if (activatePad)
                {
                    var descriptor = WorkbenchSingleton.Workbench == null ? null : WorkbenchSingleton.Workbench.GetPad(typeof(OutputPad));
                    if (descriptor != null)
                    {
                        WorkbenchSingleton.Workbench.WorkbenchLayout.ActivatePad(descriptor);
                    }
                }
            }

            public void AddErrorTask(string fileName, int line, int column, string description)
            {
                AppendLine(string.Format("{0}({1},{2}): {3}", fileName, line, column, description));
            }
        }
    }
}
