/*
 * Resolves a location path inside a touch source. The first frame must be a tab frame naming
 * either the generic settings or the dynamic graph. The rest of the path then goes to
 * TouchSourceGenericLocationMananger or DynamicGraphLocationManager for the matching part. As an
 * ILocationChecker, it also answers whether a path can be located.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    public class TouchSourceLocationManager : LocationManager, ILocationChecker
    {
        private readonly ITouchSourceModel _model;

        public TouchSourceLocationManager([NotNull] ITouchSourceModel model)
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
            // A frame that is not a TabItemLocationFrame becomes null here and falls through to
            // the exception, which then receives null.
            var commandLocation = locatingContext.Dequeue() as TabItemLocationFrame;
            if (commandLocation != null)
            {
                // TouchSourceLocationTable builds a new frame on each read, so this match relies
                // on how == is defined for TabItemLocationFrame.
                if (commandLocation == TouchSourceLocationTable.GenericSettings)
                {
                    return new TouchSourceGenericLocationMananger(_model.GenericSettings).TryGetData(locatingContext, getData);
                }
                if (commandLocation == TouchSourceLocationTable.DynamicGraphInfo)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
                }
            }

            throw new NotRecognizedLocationFrameException(commandLocation);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            // Uses the inherited IsLoactionValid check on the context.
            return IsLoactionValid(locatingContext);
        }
    }
}
