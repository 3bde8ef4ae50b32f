/*
 * Resolves a location path built by TagChecker back to the tag data it names, and hands that data
 * to an optional callback. GetDataCore dequeues an identity frame. TextContent yields the text
 * library id. Font dequeues a status index and an item index, then passes the rest of the context
 * to a font-style location manager for that item. Any other frame throws
 * NotRecognizedLocationFrameException.
 */
using System;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.Animation;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Tag
{
    public class TagLocationManager : LocationManager
    {
        private readonly ITagData _model;

        public TagLocationManager([NotNull] ITagData model)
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

            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // A TextContent match returns true even when no callback is given. The callback
            // receives the nullable library id as is.
            if (locationFrame == TagPropertyLocationTable.TextContent)
            {
                if (getData != null)
                {
                    getData(_model.TextLibraryId);
                }
                return true;
            }
            if (locationFrame == TagPropertyLocationTable.Font)
            {
                // Indices are dequeued in the order TagChecker appended them: status first, then
                // item. ToArray turns the sequences into arrays, so an index past the end throws
                // IndexOutOfRangeException.
                var statusIndex = locatingContext.Dequeue<IndexLocationFrame>().Index;
                var itemIndex = locatingContext.Dequeue<IndexLocationFrame>().Index;
                var locationManager =
                    new NewFontWithFontStyleLocationManager(
                        _model.Statuses.ToArray()[statusIndex].Items.ToArray()[itemIndex].FontStyleInfo);
                // The remaining frames in the context belong to the font-style manager. Its result
                // becomes this method's result.
                return locationManager.TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
