/*
 * Converts a stored text item record into a model holding id, name, pinyin name and per-status
 * texts, and back again. Load creates an empty model and fills it through LoadCore, which builds
 * one TextStatusModel per status record. Save overwrites the given record's fields, rebuilds its
 * status list from the current models and stamps the record as version 1.
 */
using System;
using System.Linq;
using System.Globalization;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Collection;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class TextItemModel : ModelBaseModel, ITextLibraryItem
    {
        /// <summary>
        /// Keyed by each status's StatusId. The last constructor argument maps a key to a message:
        /// for example, key 3 gives "Can not find the text of status:3".
        /// </summary>
        private readonly KeyBasedCollection<Int32, TextStatusModel> _statusTexts;

        public Guid Id { get; private set; }
        public String Name { get; private set; }

        public IKeyBasedReadonlyCollection<Int32, ITextLibraryStatusItem> StatusTexts
        {
            get { return _statusTexts; }
        }
        public String PinyinName { get; private set; }
        /// <summary>
        /// Copied from the record and saved back unchanged rather than counted from StatusTexts, so
        /// the two can disagree.
        /// </summary>
        public Int32 StatusCount { get; private set; }

        
        public TextItemModel()
        {
            _statusTexts =
                new KeyBasedCollection<int, TextStatusModel>(item => item.StatusId,
                                                             IdentifierConstraint.TextLibrary.CheckStatusIdArgument, i => "Can not find the text of status:" + i.ToString(CultureInfo.InvariantCulture));
        }


        [NotNull]
        public static TextItemModel Load([NotNull] FenviDor.HMI.TextItemInfoDto textItemInfoDto)
        {
            if (textItemInfoDto == null)
                throw new ArgumentNullException("textItemInfoDto");

            TextItemModel textItemModel = new TextItemModel();
            textItemModel.LoadCore(textItemInfoDto);
            return textItemModel;
        }

        private void LoadCore(FenviDor.HMI.TextItemInfoDto textItemInfoDto)
        {


                // Records below version 1 with no pinyin name get one derived from Name and
                // trimmed. The value is written into the caller's record before being copied, so
                // loading changes that record.
                if (textItemInfoDto.Version < 1 && string.IsNullOrEmpty(textItemInfoDto.PinyinName))
                {
                    textItemInfoDto.PinyinName =
                        Torvoto.Helper.Chinese2PinyinHelper.GetPinyin(textItemInfoDto.Name).Trim().ToString(CultureInfo.InvariantCulture);
                }

            
         
            Id = textItemInfoDto.Id;
            Name = textItemInfoDto.Name;
            PinyinName = textItemInfoDto.PinyinName;

            StatusCount = textItemInfoDto.StatusCount;

            if (textItemInfoDto.TextStatusInfos != null)
            {
                _statusTexts.AddRange(textItemInfoDto.TextStatusInfos.Select(TextStatusModel.Load));
            }
        }

        public void Save(FenviDor.HMI.TextItemInfoDto textItemInfoDto)
        {
            if (textItemInfoDto == null)
                throw new ArgumentNullException("textItemInfoDto");

            textItemInfoDto.Id = Id;
            textItemInfoDto.Name = Name;
            textItemInfoDto.PinyinName = PinyinName;
            textItemInfoDto.StatusCount = StatusCount;
            // Each status is written into a new record, so any status records already on the
            // target are replaced rather than merged.
            textItemInfoDto.TextStatusInfos =
                _statusTexts.Select(t => t.Save(new FenviDor.HMI.TextStatusInfoDto())).ToList();
            // Marking version 1 means a later load of this record skips the pinyin back-fill.
            textItemInfoDto.Version = 1;
        }
    }
}
