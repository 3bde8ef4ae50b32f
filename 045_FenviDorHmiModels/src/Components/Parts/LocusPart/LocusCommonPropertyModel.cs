/*
 * Holds the shared settings of a locus component and converts them to and from
 * LocusCommonPropertyInfoDto. These settings are an address model, the graphic's width and height,
 * and an ordered list of position items. Load validates the DTO, and LoadCore copies each field,
 * loading the address and each list item through their own models. Save writes the same fields
 * back into a DTO the caller supplies.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.LocusPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.LocusPart
{
    /// <summary>
    /// 轨迹公共属性
    /// </summary>
    [Serializable]
    public class LocusCommonPropertyModel
        : ModelBaseModel
    {
        /// <summary>
        /// 轨迹点个数变量
        /// </summary>
        public AddressModel ReadAddress { get; set; }

        /// <summary>
        /// 图形宽度
        /// </summary>
        public int GraphicWidth { get; set; }

        /// <summary>
        /// 图形高度
        /// </summary>
        public int GraphicHeight { get; set; }

        /// <summary>
        /// 位置集合
        /// </summary>
        public List<LocusPositionItemModel> LocusPositionItemInfos { get; set; }

        #region Load和Save的实现
        /// <summary>
        /// 使用DTO实例自身来加载数据(Load)。
        /// </summary>
        /// <param name="locusCommonPropertyInfoDto">轨迹公共属性信息DTO实例。</param>
        /// <returns>轨迹公共属性信息Model实例。</returns>
        [NotNull]
        public static LocusCommonPropertyModel Load(LocusCommonPropertyInfoDto locusCommonPropertyInfoDto)
        {
            if (locusCommonPropertyInfoDto == null)
            {
                throw new ArgumentNullException("locusCommonPropertyInfoDto");
            }

            var model = new LocusCommonPropertyModel();
            model.LoadCore(locusCommonPropertyInfoDto);
            return model;
        }

        private void LoadCore(LocusCommonPropertyInfoDto locusCommonPropertyInfoDto)
        {
            if (locusCommonPropertyInfoDto.ReadAddress != null)
            {
                ReadAddress = AddressModel.Load(locusCommonPropertyInfoDto.ReadAddress);
            }
            // Width and height are copied as plain ints with no range check, so zero or negative
            // values pass through unchanged in both directions.
            GraphicWidth = locusCommonPropertyInfoDto.GraphicWidth;
            GraphicHeight = locusCommonPropertyInfoDto.GraphicHeight;
            if (locusCommonPropertyInfoDto.LocusPositionItemInfos != null)
            {
                // Each DTO item is converted in order by LocusPositionItemModel.Load, which throws
                // ArgumentNullException on a null element. An empty DTO list gives an empty model
                // list, while a null one leaves the property null. For example, three items with
                // serial numbers 1, 2 and 3 become three models in that order.
                LocusPositionItemInfos = locusCommonPropertyInfoDto.LocusPositionItemInfos.Select(LocusPositionItemModel.Load).ToList();
            }
        }

        /// <summary>
        /// 保存为DTO。
        /// </summary>
        /// <param name="locusCommonPropertyInfoDto">轨迹公共属性信息DTO实例。</param>
        public void Save(LocusCommonPropertyInfoDto locusCommonPropertyInfoDto)
        {
            if (locusCommonPropertyInfoDto == null)
            {
                throw new ArgumentNullException("locusCommonPropertyInfoDto");
            }

            if (ReadAddress != null)
            {
                if (locusCommonPropertyInfoDto.ReadAddress == null)
                {
                    locusCommonPropertyInfoDto.ReadAddress = new AddressInfoDto();
                }
                ReadAddress.Save(locusCommonPropertyInfoDto.ReadAddress);
            }
            locusCommonPropertyInfoDto.GraphicWidth = GraphicWidth;
            locusCommonPropertyInfoDto.GraphicHeight = GraphicHeight;
            if (LocusPositionItemInfos != null)
            {
                // The DTO list is replaced with a new list of freshly built item DTOs, not updated
                // in place, so items removed from the model disappear from the DTO. A null model
                // list leaves the DTO's list untouched.
                locusCommonPropertyInfoDto.LocusPositionItemInfos = LocusPositionItemInfos.Select(t =>
                {
                    var dto = new LocusPositionItemInfoDto();
                    t.Save(dto);
                    return dto;
                }).ToList();
            }
        }
        #endregion
    }
}
