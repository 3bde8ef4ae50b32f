/*
 * Validates a tag's settings and reports each problem into an IRuleContext, tied to a location
 * path under the given parent location. When the text comes from a text library, it reports an
 * error if no library id is set, or if the id isn't among the text library service's items. It
 * then runs a font-style check on every item of every status. Each item is addressed by its status
 * index and item index under the Font frame. TagLocationManager reads these same frame sequences
 * back to find the data.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Animation;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Tag
{
    public class TagChecker : IChecker
    {
        private readonly ITagData _model;

        /// <summary>
        /// A null model throws at construction, so Check can use _model without testing it.
        /// </summary>
        public TagChecker([NotNull] ITagData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // The library id checks apply only to the TextLib usage type. Other types go straight
            // to the font checks.
            if (_model.UsingType == TextUsingType.TextLib)
            {
                // A null id and Guid.Empty are both treated as an unset library. Both produce the
                // same TextContent/TextLibId location.
                if (!_model.TextLibraryId.HasValue ||
                    _model.TextLibraryId.Value == Guid.Empty)
                {
                    ruleContext.AddErrorResult(TagPropertyChecker.GetTextLibIdIsEmptyMessage(), parentLocation
                        .AppendNew(TagPropertyLocationTable.TextContent)
                        .AppendNew(TagPropertyLocationTable.TextLibId));
                }
                else if (!ruleContext.Services.TextLibraryService.Items.Contains((Guid)_model.TextLibraryId))
                {
                    // Reached only when the id is non-empty but absent from the service's items.
                    // It reports at the same location as the empty-id error.
                    ruleContext.AddErrorResult(TagPropertyChecker.GetTextLibIdIsNotExistsMessage(), parentLocation
                        .AppendNew(TagPropertyLocationTable.TextContent)
                        .AppendNew(TagPropertyLocationTable.TextLibId));
                }
            }

            //check FontStyles in each item
            var statuses = _model.Statuses;
            int statusCount = 0;
            int itemCount = 0;
            foreach (var status in statuses)
            {
                // Reset for each status so item indices restart at 0. For example, the second item
                // of the third status is checked at Font/2/1.
                itemCount = 0;
                foreach (var itemNoStyle in status.Items)
                {
                    // Each item gets its own font-style checker. Errors it finds land under the
                    // indexed path built here.
                    new NewFontWithFontStyleChecker(itemNoStyle.FontStyleInfo).Check(ruleContext,
                        parentLocation.AppendNew(TagPropertyLocationTable.Font)
                            .AppendNew(new IndexLocationFrame(statusCount)).AppendNew(new IndexLocationFrame(itemCount)));

                    itemCount++;
                }
                statusCount++;
            }
        }
    }

}
