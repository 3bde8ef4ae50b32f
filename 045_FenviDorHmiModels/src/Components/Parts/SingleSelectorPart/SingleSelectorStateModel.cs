/*
 * Holds one option of a single selector: its id and string fields, plus a list of per-language
 * texts. Add and Insert create a language text entry from a language configuration, and
 * TryGetItemById looks one up by language id. Load builds a model from a
 * SingleSelectorStateInfoDto and Save writes it back, converting each language text through that
 * type's own Load and Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
    /// <summary>
    ///     单选状态模型
    /// </summary>
    [Serializable]
    public class SingleSelectorStateModel : ModelBaseModel, ISingleSelectorStateModel
    {
        #region props

        /// <summary>
        ///     Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///     索引
        /// </summary>
        public string Index { get; set; }

        /// <summary>
        ///     显示值
        /// </summary>
        public string CorrespondingValue { get; set; }

        /// <summary>
        ///     数据
        /// </summary>
        public string ItemData { get; set; }

        /// <summary>
        ///     复制功能
        /// </summary>
        public string Copy { get; set; }

        /// <summary>
        ///    默认文本
        /// </summary>
        public List<SingleSelectorLanguageTextModel> LanguageTextInfos { get; set; }
        #endregion

        #region methods
        #region ISingleSelectorStateModel Members

        /// <summary>
        /// Appends by inserting at the current count, so Add and Insert share one path.
        /// </summary>
        public ISingleSelectorLanguageTextModel Add(IReadonlyLanguageConfigItem languageConfig)
        {
            return Insert(this.LanguageTextInfos.Count, languageConfig);
        }

        public ISingleSelectorLanguageTextModel Insert(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            if (languageConfig == null)
                throw new ArgumentNullException("languageConfig");

            // The new entry takes its language id from the configuration's Id and gets its own
            // FontModel built from the configuration's font.
            var result = new SingleSelectorLanguageTextModel
            {
                LanguageSN = languageConfig.Id,
                FontInfo = new FontModel(languageConfig.Font),
            };

            // LanguageTextInfos must already exist, yet Load leaves it null when the DTO's list is
            // null; the index follows List.Insert rules, 0 to Count inclusive.
            LanguageTextInfos.Insert(index, result);
            return result;
        }

        public ISingleSelectorLanguageTextModel TryGetItemById(int languageId)
        {
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");
            // SingleOrDefault returns null when nothing matches and throws if two entries share
            // the language id, so language ids must be unique within the list.
            return LanguageTextInfos.SingleOrDefault(t => t.LanguageSN == languageId);
        }

        /// <summary>
        /// Exposes the concrete list to interface callers as a sequence of the interface type.
        /// </summary>
        IEnumerable<ISingleSelectorLanguageTextModel> ISingleSelectorStateModel.LanguageTextInfos
        {
            get { return this.LanguageTextInfos; }
        }

        #endregion

        #region Load / Save

        [NotNull]
        public static SingleSelectorStateModel Load(SingleSelectorStateInfoDto singleSelectorStateInfoDto)
        {
            if (singleSelectorStateInfoDto == null)
                throw new ArgumentNullException("singleSelectorStateInfoDto");

            // All construction from a DTO goes through this method, so the null check runs before
            // any DTO field is read.
            var result = new SingleSelectorStateModel();
            result.LoadCore(singleSelectorStateInfoDto);
            return result;
        }

        private void LoadCore(SingleSelectorStateInfoDto singleSelectorStateInfoDto)
        {
            this.Id = singleSelectorStateInfoDto.Id;
            Index = singleSelectorStateInfoDto.Index;
            CorrespondingValue = singleSelectorStateInfoDto.CorrespondingValue;
            ItemData = singleSelectorStateInfoDto.ItemData;
            Copy = singleSelectorStateInfoDto.Copy;

            // A null list in the DTO leaves LanguageTextInfos unset instead of creating an empty
            // list.
            if (singleSelectorStateInfoDto.LanguageTextInfos != null)
            {
                LanguageTextInfos = (from t in singleSelectorStateInfoDto.LanguageTextInfos
                                     select SingleSelectorLanguageTextModel.Load(t)).ToList();
            }
        }

        public void Save(SingleSelectorStateInfoDto singleSelectorStateInfoDto)
        {
            if (singleSelectorStateInfoDto == null)
                throw new ArgumentNullException("singleSelectorStateInfoDto");

            singleSelectorStateInfoDto.Id = Id;
            singleSelectorStateInfoDto.Index = Index;
            singleSelectorStateInfoDto.CorrespondingValue = CorrespondingValue;
            singleSelectorStateInfoDto.ItemData = ItemData;
            singleSelectorStateInfoDto.Copy = Copy;

            // When the model's list is null the DTO keeps whatever list it already had; otherwise
            // the DTO gets a new list.
            if (LanguageTextInfos != null)
            {
                // For each element, an immediately invoked lambda creates a fresh DTO and lets the
                // language text fill it, keeping the list order.
                singleSelectorStateInfoDto.LanguageTextInfos = (from t in LanguageTextInfos
                                                                select new Func<SingleSelectorLanguageTextInfoDto>(() =>
                                                                {
                                                                    var result = new SingleSelectorLanguageTextInfoDto();
                                                                    t.Save(result);
                                                                    return result;
                                                                })()).ToList();
            }
        }

        #endregion
        #endregion
    }
}
