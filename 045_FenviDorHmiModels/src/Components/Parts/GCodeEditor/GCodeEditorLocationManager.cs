/*
 * Resolves a location path inside a G-code editor component. Each call takes the next frame from
 * the context and matches it against the tab frames in GCodeEditorLocationTable. It then hands the
 * rest of the path to the location manager for that part, which may call getData with the object
 * it finds. The address provider uses this class to fetch an address before replacing it.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.FontSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    public class GCodeEditorLocationManager : LocationManager, ILocationChecker
    {
        #region Fields

        private readonly IGCodeEditorModels _model;

        #endregion

        #region Construction

        public GCodeEditorLocationManager([NotNull] IGCodeEditorModels model)
        {
            if(model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }
        #endregion

        #region Public Methodss
        public bool CanLocate([NotNull] LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so the part's manager sees only the remaining path. A
            // frame that is not a TabItemLocationFrame becomes null and ends at the exception.
            var frame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (frame != null)
            {
                if(frame == GCodeEditorLocationTable.NormalInfo)
                    return new GCodeEditorNormalLocationManager(_model.NormalInfo).TryGetData<object>(locatingContext, getData);
                // The extended-properties tab has no sub-manager: locating it succeeds at once,
                // with no further frames read and getData not called.
                if(frame == GCodeEditorLocationTable.ExpandPropety)
                    return true;
                if (frame == GCodeEditorLocationTable.DisplaySettings)
                    return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData<object>(locatingContext, getData);
                if (frame == GCodeEditorLocationTable.KeyBoardSettings)
                    return new NumericCharKeyBoardLocationManager(_model.KeyBoardData).TryGetData<object>(locatingContext, getData);
                if (frame == GCodeEditorLocationTable.FontSettings)
                    return new NewFontWithFontStyleLocationManager(_model.FontData.FontWithStyleData).TryGetData<object>(locatingContext, getData);
            }
            // Reached for a null or non-tab frame, or for a tab frame not in the table, such as an
            // IdentityLocationFrame at this level.
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(frame);
        }
        #endregion
    }
}
