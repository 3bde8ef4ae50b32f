/*
 * Converts the stored channel-display settings of a history-data part into an editable model and
 * back. It also lets the rule checker and the locator reach each channel by its position. Load
 * builds the model from a DTO and adjusts data saved before version 2 on the way in; Save writes
 * the channels back and stamps version 2. The checker and the location manager work through the
 * read-only interface and share one path shape: the SimpleHistoryDataChannels identity frame, then
 * an index frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// SimpleHistoryDataChannels stays null when the source DTO had no channel list.
    /// </summary>
    [Serializable]
    public class HistoryDataChannelDisplayModel
        : ModelBaseModel, IHistoryDataChannelDisplayModel
    {
        public List<SimpleHistoryDataChannelModel> SimpleHistoryDataChannels { get; set; }

        /// <summary>
        /// Hands the concrete list to interface callers such as the checker and location manager;
        /// it yields null whenever the list is null.
        /// </summary>
        IEnumerable<ISimpleHistoryDataChannelModel> IHistoryDataChannelDisplayModel.SimpleHistoryDataChannels
        {
            get { return SimpleHistoryDataChannels; }
        }

        [Torvoto.Annotations.NotNullAttribute]
        public static HistoryDataChannelDisplayModel Load(
            HistoryDataChannelDisplayInfoDto historyDataChannelDisplayInfoDto)
        {
            if (historyDataChannelDisplayInfoDto == null)
                throw new ArgumentNullException("historyDataChannelDisplayInfoDto");

            var result = new HistoryDataChannelDisplayModel();

            result.LoadCore(historyDataChannelDisplayInfoDto);

            return result;
        }

        private void LoadCore(HistoryDataChannelDisplayInfoDto historyDataChannelDisplayInfoDto)
        {
            if (historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels != null)
            {
                // Pre-version-2 data is adjusted in place on the incoming DTO: every channel whose
                // type is neither Word nor DWord gets IsDisplayDataType cleared. For example, a
                // version-1 DTO with one Word channel and one other-type channel keeps the Word
                // flag and clears the other. Data written again by Save carries version 2, so it
                // skips this step on the next load.
                if (historyDataChannelDisplayInfoDto.Version < 2)
                {
                    foreach (var t in historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels)
                        if (t.DataType != DataTypeDto.Word && t.DataType != DataTypeDto.DWord)
                            t.IsDisplayDataType = false;
                }

                // DTO order is kept, which is the order the index frames below address.
                SimpleHistoryDataChannels =
                    (from t in historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels
                        select SimpleHistoryDataChannelModel.Load(t)).ToList();
            }
        }

        public void Save(HistoryDataChannelDisplayInfoDto historyDataChannelDisplayInfoDto)
        {
            if (historyDataChannelDisplayInfoDto == null)
                throw new ArgumentNullException("historyDataChannelDisplayInfoDto");

            // With a null list, neither the version nor the channels of the target DTO change.
            if (SimpleHistoryDataChannels != null)
            {
                historyDataChannelDisplayInfoDto.Version = 2;
                historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels = SimpleHistoryDataChannels.Select(t =>
                {
                    // Each channel fills a fresh DTO, so the target's previous channel list is
                    // replaced rather than merged.
                    var result = new SimpleHistoryDataChannelInfoDto();
                    t.Save(result);
                    return result;
                }).ToList();
            }
        }
    }

    internal class HistoryDataChannelDisplayChecker : FenviDor.Hmi.Models.Rule.IChecker
    {
        private readonly IHistoryDataChannelDisplayModel _models;

        public HistoryDataChannelDisplayChecker([Torvoto.Annotations.NotNullAttribute] IHistoryDataChannelDisplayModel models)
        {
            if (ReferenceEquals(models, null))
                throw new ArgumentNullException("models");
            _models = models;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ReferenceEquals(ruleContext, null))
                throw new ArgumentNullException("ruleContext");
            if (ReferenceEquals(parentLocation, null))
                throw new ArgumentNullException("parentLocation");

            // A null channel list counts as empty, so no channel checks run. The copy to a list
            // gives each channel the zero-based index used in its location.
            var cs = (_models.SimpleHistoryDataChannels ?? Enumerable.Empty<ISimpleHistoryDataChannelModel>()).ToList();
            for (var index = 0; index < cs.Count; index++)
                new SimpleHistoryDataChannelModelChecker(cs[index]).Check(ruleContext,
                    parentLocation.AppendNew(HistoryDataLocationTable.SimpleHistoryDataChannels)
                        .AppendNew(HistoryDataLocationTable.GetIndexLocationFrame(index)));
        }
    }

    internal class HistoryDataChannelDisplayLocationManager : Locating.LocationManager
    {
        private readonly IHistoryDataChannelDisplayModel _models;

        public HistoryDataChannelDisplayLocationManager(IHistoryDataChannelDisplayModel models)
        {
            if (ReferenceEquals(models, null))
                throw new ArgumentNullException("models");

            _models = models;
        }

        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue consumes the frame, so the context now starts at the index step. Any other
            // identity frame ends in NotRecognizedLocationFrameException.
            var currentFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (currentFrame == HistoryDataLocationTable.SimpleHistoryDataChannels)
            {
                // For a context of channels then index 2, the third channel's manager receives the
                // remaining frames.
                var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                return new SimpleHistoryDataChannelModelLocationManager(_models.SimpleHistoryDataChannels.ToList()[
                    index]).TryGetData(locatingContext, getData);
            }
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(currentFrame);
        }

        public bool CanLocate(Hmi.Locating.LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
