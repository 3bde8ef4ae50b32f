/*
 * Holds the title settings (setting type, text library ID, the list of per-language title entries
 * and the background colour options) and converts them to and from TitleSettingInfoDto. LoadCore
 * gives records older than version 1 background defaults, copies the fields and loads each entry
 * through TitleSettingContentModel.Load. Save rebuilds the entry list as new records through
 * TitleSettingContentModel.Save and stamps Version 1. IsNeedCheckRule is set only by loading and
 * is never written to the record.
 */
namespace FenviDor.Hmi.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torvoto.Annotations;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 标题设定 的Model
    /// </summary>
    [Serializable]
    public class TitleSettingModel : ModelBaseModel, ITitleSettingModel
    {
        /// <summary>
        /// 　标题设定方法 　0: 与文本库常时联动、 1：与文本库库内空出时（初次配置时）自动、任意登录、2：独立式 
        /// </summary>
        public TitleSettingType Type
        {
            get;
            set;
        }

        /// <summary>
        /// 　文本库ID 
        /// </summary>
        public Guid TextLibID
        {
            get;
            set;
        }

        /// <summary>
        　　　　　　/// 内容清单 
        /// </summary>
        public List<TitleSettingContentModel> TitleSettingContentInfos
        {
            get;
            set;
        }

        /// <summary>
        ///  是否关联规则
        /// </summary>
        public bool IsNeedCheckRule
        {
            get;
            set;
        }

        /// <summary>
        /// ;　是否开启背景色
        /// </summary>
        public bool IsUseBackgroundColor
        {
            get;
            set;
        }

        /// <summary>
        /// 　背景色
        /// </summary>
        public string BackgroundColor
        {
            get;
            set;
        }

        /// <summary>
        /// 内容清单
        /// </summary>
        IEnumerable<ITitleSettingContentModel> ITitleSettingModel.TitleSettingContentInfos
        {
            // Returns the list as is, so it is null when the record had no entry list.
            get { return this.TitleSettingContentInfos; }
        }

        /// <summary>
        /// Load 标题设定 from DTO.
        /// </summary>
        /// <param name="titleSettingInfoDto">
        /// 标题设定 DTO. 
        /// </param>
        /// <returns>
        /// 标题设定 Model
        /// </returns>
        [NotNull]
        public static TitleSettingModel Load(TitleSettingInfoDto titleSettingInfoDto)
        {
            if (titleSettingInfoDto == null)
            {
                throw new ArgumentNullException("titleSettingInfoDto");
            }

            var rst = new TitleSettingModel();
            rst.LoadCore(titleSettingInfoDto);
            return rst;
        }

        private void LoadCore(TitleSettingInfoDto titleSettingInfoDto)
        {
            // The defaults are written into the caller's record, not just the model, and its
            // Version is not changed; the model picks them up a few lines below.
            if (titleSettingInfoDto.Version < 1)
            {
                titleSettingInfoDto.IsUseBackgroundColor = false;
                titleSettingInfoDto.BackgroundColor = "#FFC0C8C0";
            }

            // Set to true on every load regardless of the record, and Save does not write it, so a
            // false value never survives a save and reload.
            this.IsNeedCheckRule = true;
            this.Type = titleSettingInfoDto.Type.FromDto();

            this.TextLibID = titleSettingInfoDto.TextLibID;

            if (titleSettingInfoDto.TitleSettingContentInfos != null)
            {
                // Each record entry goes through TitleSettingContentModel.Load, which throws
                // ArgumentNullException for a null entry, so a single null item aborts the whole
                // load.
                this.TitleSettingContentInfos =
                    titleSettingInfoDto.TitleSettingContentInfos
                    .Select(TitleSettingContentModel.Load)
                    .ToList();
            }

            this.IsUseBackgroundColor = titleSettingInfoDto.IsUseBackgroundColor;
            this.BackgroundColor = titleSettingInfoDto.BackgroundColor;
        }

        /// <summary>
        /// 保存 标题设定 to DTO.
        /// </summary>
        /// <param name="titleSettingInfoDto">
        /// 标题设定 DTO. 
        /// </param>
        public void Save(TitleSettingInfoDto titleSettingInfoDto)
        {
            if (titleSettingInfoDto == null)
            {
                throw new ArgumentNullException("titleSettingInfoDto");
            }

            titleSettingInfoDto.Type = this.Type.ToDto();

            titleSettingInfoDto.TextLibID = this.TextLibID;

            // A null model list leaves the record's list untouched. Otherwise the record's list is
            // replaced by fresh TitleSettingContentInfoDto objects in the same order, rather than
            // the existing ones being updated.
            if (this.TitleSettingContentInfos != null)
            {
                titleSettingInfoDto.TitleSettingContentInfos = this.TitleSettingContentInfos.Select(
                    t =>
                    {
                        var rst = new TitleSettingContentInfoDto();
                        t.Save(rst);
                        return rst;
                    }).ToList();
            }

            titleSettingInfoDto.IsUseBackgroundColor = this.IsUseBackgroundColor;
            titleSettingInfoDto.BackgroundColor = this.BackgroundColor;
            // Matches the single upgrade step in LoadCore, so a saved record skips the background
            // defaults when loaded again.
            titleSettingInfoDto.Version = 1;
        }
    } // class TitleSettingModel
} // namespace FenviDor.Hmi.Models
