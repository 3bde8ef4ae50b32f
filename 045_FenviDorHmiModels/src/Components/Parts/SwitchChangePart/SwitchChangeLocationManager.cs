/*
 * Resolves a location path inside a switch-change part by consuming one frame per level and
 * handing the rest of the path to the location manager of the matching sub-model. GetDataCore
 * dequeues the next frame and compares it with the entries of SwitchChangeLocationTable. It then
 * builds a fresh child manager around the corresponding model property and returns that manager's
 * TryGetData result, passing the optional getData callback along unchanged. A frame that matches
 * no entry ends resolution with NotRecognizedLocationFrameException. CanLocate only forwards to
 * the base class's IsLoactionValid.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    using System;
    using Torvoto.Annotations;
    using Locating;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Locating;

    /// <summary>
    /// SwitchChangeLocationManager.
    /// </summary>
    public class SwitchChangeLocationManager : LocationManager, ILocationChecker
    {
        #region Fields

        /// <summary>
        /// The model
        /// </summary>
        private readonly ISwitchChangeModel _model;

        #endregion

        #region Construct

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchChangeLocationManager"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="ArgumentNullException">model</exception>
        public SwitchChangeLocationManager([NotNull]ISwitchChangeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // The model is held for the manager's lifetime, and each lookup reads the current
            // sub-model properties from it.
            _model = model;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the data core.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <param name="getData">The get data.</param>
        /// <returns><see cref="bool" /></returns>
        /// <exception cref="ArgumentNullException">locatingContext</exception>
        /// <exception cref="FenviDor.Locating.NotRecognizedLocationFrameException"></exception>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue removes the frame, so the child manager sees the context starting at the
            // next level. A frame of another type becomes null through the as cast and falls
            // through every branch to the exception.
            FenviDor.Locating.TabItemLocationFrame locationFrame = locatingContext.Dequeue() as FenviDor.Locating.TabItemLocationFrame;

            if (locationFrame == SwitchChangeLocationTable.SwitchChangeNormalInfo)
            {
                // Unlike the checker, the bit and word branches here do not look at the change
                // type, so either sub-model can be reached whichever type is selected.
                return new Normal.NormalLocationManager(_model.SwitchChangeNormalInfo).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchChangeLocationTable.SwitchChangeBitInfo)
            {
                return new Bit.SwitchChangeBitLocationManager(_model.SwitchChangeBitInfo).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchChangeLocationTable.SwitchChangeWordInfo)
            {
                return new Word.SwitchChangeWordLocationManager(_model.SwitchChangeWordInfo).TryGetData(locatingContext, getData);
            }

            else if (locationFrame == SwitchChangeLocationTable.GraphProperty)
            {
                return new SwitchPart.GraphProperty.GraphPropertyLocationManager(_model.GraphProperty).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchChangeLocationTable.DynamicGraphInfo)
            {
                return new Graphicses.DynamicGraph.DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchChangeLocationTable.ControlSettingsProperty)
            {
                return new ControlSetting.ControlSettingsPropertyLocationManager(_model.ControlSettingsProperty).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchChangeLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithCondition.DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchChangeLocationTable.CommunicationSetting)
            {
                return new CommunicationSetting.CommunicationSettingLocationManager(_model.CommunicationSetting).TryGetData(locatingContext, getData);
            }

            // Reached when no entry matched, including the null-frame case, and the unmatched
            // frame is handed to the exception.
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(locationFrame);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether this instance [can locate] the specified location context.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <returns><c>true</c> if this instance [can locate] the specified location context; otherwise, <c>false</c>.</returns>
        public bool CanLocate(LocatingContext locatingContext)
        {
            // Validity is decided entirely by the base class; this class adds no switch-change
            // rule of its own.
            return IsLoactionValid(locatingContext);
        }

        #endregion
    }
}
