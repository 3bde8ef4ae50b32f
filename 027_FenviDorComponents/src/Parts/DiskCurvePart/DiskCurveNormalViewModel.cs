/*
 * View model for the normal settings tab of a disk curve: it edits the NormalInfo part of a
 * DiskCurveInfo and also keeps the whole object. It offers the four start-position choices with
 * localized labels for the view to bind. It creates DiskCurveNormalView as its view, and on close
 * it asks the parent to recompute its cursor data area length.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local")]
    [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Local")]
    public class DiskCurveNormalViewModel : ScreenBase<DiskCurveNormalInfo>
    {
        #region Fields

        /// <summary>
        /// The whole disk-curve model is kept because closing calls a method on it rather than on
        /// NormalInfo.
        /// </summary>
        private readonly DiskCurveInfo _parent;
        private Dictionary<DiskCurveStartPositionType, string> _diskCurveStartPositionTypeCollection;

        #endregion

        #region Properties

        public Dictionary<DiskCurveStartPositionType, string> DiskCurveStartPositionTypeCollection
        {
            get { return _diskCurveStartPositionTypeCollection; }
            set
            {
                // A Dictionary compares by reference, so only assigning a different instance
                // raises the change notification.
                if (Equals(value, _diskCurveStartPositionTypeCollection))
                {
                    return;
                }
                _diskCurveStartPositionTypeCollection = value;
                NotifyOfPropertyChange(() => DiskCurveStartPositionTypeCollection);
            }
        }

        #endregion

        #region Constructors and Destructors

        public DiskCurveNormalViewModel(
            [NotNull] DiskCurveInfo info)
        {
            // Checked first so that Model and _parent are never set from null.
            if (info == null) throw new System.ArgumentNullException("info");

            DisplayName = StringParser.Parse("${res:FileBrowserPart.NormalInfo.TagName}");

            Model = info.NormalInfo;
            _parent = info;

            // Only Up, Right, Down and Left are offered here; Point, another value of the same
            // enum that the scale page handles, is left out.
            DiskCurveStartPositionTypeCollection = new Dictionary<DiskCurveStartPositionType, string>
            {
                { DiskCurveStartPositionType.Up, StringParser.Parse("${res:HMI_DiskCurve_StartPosition_Up}") },
                { DiskCurveStartPositionType.Right, StringParser.Parse("${res:HMI_DiskCurve_StartPosition_Right}") },
                { DiskCurveStartPositionType.Down, StringParser.Parse("${res:HMI_DiskCurve_StartPosition_Down}") },
                { DiskCurveStartPositionType.Left, StringParser.Parse("${res:HMI_DiskCurve_StartPosition_Left}") }
            };
        }

        #endregion

        #region Overrides of ScreenBase

        protected override object CreateView()
        {
            return new DiskCurveNormalView();
        }

        protected override void OnViewClosed()
        {
            // Runs before the base close handling, so the parent recomputes its cursor data area
            // length first.
            _parent.SetCursorDataAreaLength();
            base.OnViewClosed();
        }

        #endregion
    }
}
