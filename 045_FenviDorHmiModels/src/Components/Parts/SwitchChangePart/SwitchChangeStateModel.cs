/*
 * Holds one switch state's number, index, value and note text plus a list of per-language text
 * entries, and converts between that data and a SwitchChangeStateInfoDto. Load builds a fresh
 * model and copies DTO fields in through LoadCore, while Save copies them back out and rebuilds
 * the DTO's language list. For that list, Save creates a new SwitchChangeLanguageTextInfoDto per
 * entry and calls the entry's own Save on it. Add and Insert create entries keyed by a language
 * configuration's Id and carrying its font, and TryGetItemById finds an entry by that key.
 * LanguageTextInfos has no initializer, so it stays null until LoadCore or a caller assigns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 开关当前状态数据模型。
    /// </summary>
    [Serializable]
    public class SwitchChangeStateModel : ModelBaseModel, ISwitchChangeStateModel
    {
        #region ISwitchChangeStateModel 成员

        /// <summary>
        /// 获取或设置状态编号。
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 获取或设置序号。
        /// </summary>
        public string Index { get; set; }

        /// <summary>
        /// 获取或设置数值。
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 获取或设置注释文本。
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Exposes the concrete list through the interface's element type; this compiles because
        /// IEnumerable&lt;T&gt; is covariant and each SwitchChangeLanguageTextModel is an
        /// ISwitchChangeLanguageTextModel.
        /// </summary>
        IEnumerable<ISwitchChangeLanguageTextModel> ISwitchChangeStateModel.LanguageTextInfos
        {
            get { return LanguageTextInfos; }
        }

        /// <summary>
        /// 在列表最后添加新项。
        /// </summary>
        public ISwitchChangeLanguageTextModel Add(IReadonlyLanguageConfigItem languageConfig)
        {
            // Appends by inserting at Count, so both paths share the null check and entry
            // construction; with 2 entries, index 2 places the new one last.
            return Insert(LanguageTextInfos.Count, languageConfig);
        }

        /// <summary>
        /// 在指定位置插入新项。
        /// </summary>
        public ISwitchChangeLanguageTextModel Insert(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            if (languageConfig == null)
            {
                throw new ArgumentNullException("languageConfig");
            }

            // The new entry takes its LanguageSN from the configuration Id and a FontModel built
            // from the configuration font; its text is left unset.
            var languageTextInfo = new SwitchChangeLanguageTextModel
            {
                LanguageSN = languageConfig.Id,
                FontInfo = new FontModel(languageConfig.Font)
            };
            // List.Insert throws ArgumentOutOfRangeException for an index below 0 or above Count;
            // the stored instance is returned, so edits made through it change the list entry.
            LanguageTextInfos.Insert(index,languageTextInfo);
            return languageTextInfo;
        }

        /// <summary>
        /// 尝试获取指定目标语言编号的语言文本数据模型。若不存在，则返回 null。
        /// </summary>
        public ISwitchChangeLanguageTextModel TryGetItemById(int languageId)
        {
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            // SingleOrDefault returns null when nothing matches but throws
            // InvalidOperationException if two entries share the LanguageSN, so adding the same
            // language twice makes later lookups for it throw.
            return LanguageTextInfos.SingleOrDefault(t=>t.LanguageSN==languageId);
        }

        #endregion

        /// <summary>
        /// 获取或设置语言列表。
        /// </summary>
        public List<SwitchChangeLanguageTextModel> LanguageTextInfos { get; set; }

        /// <summary>
        /// 加载开关当前状态数据模型。
        /// </summary>
        [NotNull]
        public static SwitchChangeStateModel Load(SwitchChangeStateInfoDto switchChangeStateInfoDto)
        {
            if (switchChangeStateInfoDto == null) 
            {
                throw new ArgumentNullException("switchChangeStateInfoDto");
            }

            SwitchChangeStateModel model=new SwitchChangeStateModel();
            // LoadCore runs on the new instance only, so a loaded model never carries values from
            // an earlier one.
            model.LoadCore(switchChangeStateInfoDto);
            return model;
        }

        void LoadCore(SwitchChangeStateInfoDto switchChangeStateInfoDto)
        {
            Id = switchChangeStateInfoDto.Id;
            Index = switchChangeStateInfoDto.Index;
            Value = switchChangeStateInfoDto.Value;
            Content = switchChangeStateInfoDto.Content;

            // A null DTO list leaves LanguageTextInfos unassigned, so the loaded model's list
            // stays null.
            if (switchChangeStateInfoDto.LanguageTextInfos != null)
            {
                LanguageTextInfos =
                    switchChangeStateInfoDto.LanguageTextInfos.Select(
                        SwitchChangeLanguageTextModel.Load).ToList();
            }
        }

        /// <summary>
        /// 保存开关当前状态数据模型。
        /// </summary>
        public void Save([NotNull]SwitchChangeStateInfoDto switchChangeStateInfoDto)
        {
            if (switchChangeStateInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeStateInfoDto");
            }

            switchChangeStateInfoDto.Id = Id;
            switchChangeStateInfoDto.Index = Index;
            switchChangeStateInfoDto.Value = Value;
            switchChangeStateInfoDto.Content = Content;

            // When the model's list is null the DTO's existing language list is left untouched
            // rather than cleared.
            if (LanguageTextInfos != null)
            {
                switchChangeStateInfoDto.LanguageTextInfos =
                    LanguageTextInfos.Select(t =>
                        {
                            // Each entry writes into its own new DTO, and ToList replaces the
                            // DTO's previous list with these copies.
                            var languageTextInfo = new SwitchChangeLanguageTextInfoDto();
                            t.Save(languageTextInfo);
                            return languageTextInfo;
                        }).ToList();
            }
        }
    }
}
