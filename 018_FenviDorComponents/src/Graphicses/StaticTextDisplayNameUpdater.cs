/*
 * Keeps a static text's display name in step with its component name and the first line of its
 * text in the current language. A ContinuousLinq registration calls OnDisplayNameChanged whenever
 * CurrentText.Text.Text or Model.ComponentNameWithId changes. Updates are skipped while the
 * constructor sets things up, after which it computes the name once itself, and they stop after
 * Dispose.
 */
using System;
using System.Text;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 静态文本组件显示名称更新器
    /// </summary>
    public class StaticTextDisplayNameUpdater : ModelReactiveObject<StaticTextInfo>, IDisposable
    {
        private bool _disposed;
        private ICurrentText _currentText;
        static StaticTextDisplayNameUpdater()
        {
            ReactiveObject.Register<StaticTextDisplayNameUpdater>()
                .Call(t => t.OnDisplayNameChanged())
                .OnChanged(t => t.CurrentText.Text.Text)
                .OnChanged(t => t.Model.ComponentNameWithId);
        }

        /// <summary>
        /// 当前语言的文本
        /// </summary>
        [CanBeNull]
        public ICurrentText CurrentText
        {
            get { return _currentText; }
            private set
            {
                // Assigning the same instance again raises no change notification.
                if (value == _currentText)
                {
                    return;
                }
                _currentText = value;
                OnPropertyChanged(() => CurrentText);
            }
        }

        public StaticTextDisplayNameUpdater([NotNull] StaticTextInfo staticTextInfo,
            [NotNull] ICurrentText currentText)
        {
            if (staticTextInfo == null)
            {
                throw new ArgumentNullException("staticTextInfo");
            }
            if (currentText == null)
            {
                throw new ArgumentNullException("currentText");
            }
            // Initing makes the reactive callback ignore the changes caused by setting Model and
            // CurrentText, so the name is computed once by the explicit call that follows.
            Initing = true;
            Model = staticTextInfo;
            CurrentText = currentText;
            Initing = false;
            UpdateDisplayName();
        }
        private void OnDisplayNameChanged()
        {
            if (Initing)
            {
                return;
            }

            UpdateDisplayName();
        }

        private void UpdateDisplayName()
        {
            if (_disposed)
            {
                return;
            }

            Model.SetDisplayName(GetDisplayName());
        }
        /// <summary>
        /// The name is ComponentNameWithId followed by ":[first line]" when there is text; for
        /// example, a name N and the text Hello, a newline, World give N:[Hello], and empty text
        /// gives just N.
        /// </summary>
        private string GetDisplayName()
        {
            var displayNameBuilder = new StringBuilder();
            displayNameBuilder.Append(Model.ComponentNameWithId);

            if (CurrentText != null && CurrentText.Text != null)
            {
                var text = CurrentText.Text.Text;
                if (!text.IsNullOrEmpty())
                {
                    // Only Environment.NewLine splits lines; text without that separator is used
                    // whole.
                    var index = text.IndexOf(Environment.NewLine,StringComparison.Ordinal);
                    displayNameBuilder.AppendFormat(":[{0}]", text.Substring(0, index < 0 ? text.Length : index));
                }
            }
            return displayNameBuilder.ToString();
        }
        public void Dispose()
        {
            // Dispose only sets the flag, after which UpdateDisplayName returns without writing
            // the name.
            _disposed = true;
        }
    }
}
