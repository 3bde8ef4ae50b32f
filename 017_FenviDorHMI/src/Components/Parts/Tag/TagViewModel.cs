// The tag page of 027's SwitchViewModel and MoveViewModel: IoC.Resolve<TagViewModel>(), Model = TagInfo,
// Handle(TagStatusCountChangedMessage) forwarded by the conductor.
using System;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Tag
{
    /// <summary>
    /// Tag tab of a component dialog: edits a TagInfo and keeps one tag status per state of the
    /// component, following the state count that the indicator pages publish.
    /// </summary>
    public class TagViewModel : ScreenWithModel<TagInfo>
    {
        private int _selectedStatusIndex;

        public TagViewModel([NotNull] IStringParser stringParser)
        {
            if (stringParser == null) throw new ArgumentNullException(nameof(stringParser));
            DisplayName = stringParser.Parse("${res:FenviDor.Components.Part.TagProperty}");
        }

        /// <summary>
        /// The status whose texts are shown; kept inside the status list when it shrinks.
        /// </summary>
        public int SelectedStatusIndex
        {
            get { return _selectedStatusIndex; }
            set
            {
                if (value == _selectedStatusIndex) return;
                _selectedStatusIndex = value;
                NotifyOfPropertyChange(() => SelectedStatusIndex);
            }
        }

        /// <summary>
        /// The component's state count changed (indicator on or off, statuses added or removed):
        /// the tag gets as many statuses.
        /// </summary>
        public void Handle([NotNull] TagStatusCountChangedMessage message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            if (Model == null) return;

            Model.SetStatusCount(message.StatusCount);
            if (SelectedStatusIndex >= message.StatusCount)
            {
                SelectedStatusIndex = Math.Max(0, message.StatusCount - 1);
            }
        }
    }
}
