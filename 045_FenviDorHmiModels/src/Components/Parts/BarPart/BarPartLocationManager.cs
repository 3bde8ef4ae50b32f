/*
 * Resolves a location inside a bar component by reading its first frame, which must be one of the
 * four bar tab frames. It then passes the rest of the location to the manager for that section. It
 * reverses what the bar checker and address search do, since they build locations from the same
 * frames. The bar address provider uses it to find the address to replace.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.BarPart
{
    public class BarPartLocationManager : LocationManager, ILocationChecker
    {
        private readonly IBarModel _model;

        public BarPartLocationManager([NotNull] IBarModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the tab frame, so the section manager sees only the frames after
            // it. A frame that is not a TabItemLocationFrame becomes null, matches no section, and
            // ends up in the exception below.
            TabItemLocationFrame tabItemLocationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (tabItemLocationFrame == BarPartlocationTable.BarGeneric)
            {
                return new BarGenericLocationManager(_model.Generic).TryGetData<object>(locatingContext, getData);
            }
            if (tabItemLocationFrame == BarPartlocationTable.BarExtensional)
            {
                return new BarExtensionalLocationManager(_model.BarExtebsuonal).TryGetData<object>(locatingContext, getData);
            }
            if (tabItemLocationFrame == BarPartlocationTable.DynamicGraph)
            {
                return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData<object>(locatingContext, getData);
            }
            if (tabItemLocationFrame == BarPartlocationTable.DisplaySetting)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData<object>(locatingContext, getData);
            }
            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }

        /// <summary>
        /// Delegates entirely to the inherited validity check.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
