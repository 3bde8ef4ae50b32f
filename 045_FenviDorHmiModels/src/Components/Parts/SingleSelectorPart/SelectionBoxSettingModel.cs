/*
 * Holds the selection-box settings of a single-selector part and copies them to and from a
 * SelectionBoxSettingDto. Load builds a fresh model and fills it through LoadCore, and Save writes
 * the same five values back into a DTO the caller supplies. The two enum values pass through
 * FromDto and ToDto, while the flag and the two integers are copied as they are.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 选择框设置模型
    /// </summary>
    [Serializable]
    public class SelectionBoxSettingModel : ModelBaseModel
    {
        /// <summary>
        /// 是否使用框选
        /// </summary>
        public bool IsUsedSelectionBox { get; set; }

        /// <summary>
        /// 框选选项
        /// </summary>
        public SelectionBoxType SelectionBoxType { get; set; }

        /// <summary>
        /// 排列方向
        /// </summary>
        public ArrangeDirectionType ArrangeDirectionType { get; set; }

        /// <summary>
        /// 行数
        /// </summary>
        public int LinesNum { get; set; }

        /// <summary>
        /// 行间距
        /// </summary>
        public int LineSpace { get; set; }
        /// <summary>
        /// 加载数据信息
        /// </summary>
        /// <param name="selectionBoxSettingDto">数据信息</param>
        /// <returns>选择框设置模型</returns>
        [NotNull]
        public static SelectionBoxSettingModel Load(SelectionBoxSettingDto selectionBoxSettingDto)
        {
            // A null DTO is rejected here because LoadCore reads its members without checking
            // them.
            if (selectionBoxSettingDto == null)
            {
                throw new ArgumentNullException("selectionBoxSettingDto");
            }

            // The model is created first and then filled, so the result is never null, as the
            // NotNull attribute promises.
            var result = new SelectionBoxSettingModel();
            result.LoadCore(selectionBoxSettingDto);
            return result;
        }

        private void LoadCore(SelectionBoxSettingDto selectionBoxSettingDto)
        {
            IsUsedSelectionBox = selectionBoxSettingDto.IsUsedSelectionBox;

            // Enum values go through FromDto here and through ToDto in Save, so the two mappings
            // must stay inverse for a load followed by a save to keep the value unchanged.
            SelectionBoxType = selectionBoxSettingDto.SelectionBoxType.FromDto();
            ArrangeDirectionType = selectionBoxSettingDto.ArrangeDirectionType.FromDto();
            LinesNum = selectionBoxSettingDto.LinesNum;
            LineSpace = selectionBoxSettingDto.LineSpace;
        }

        /// <summary>
        /// 保存选择框设置数据信息
        /// </summary>
        /// <param name="selectionBoxSettingDto">数据信息</param>
        public void Save(SelectionBoxSettingDto selectionBoxSettingDto)
        {
            if (selectionBoxSettingDto == null)
            {
                throw new ArgumentNullException("selectionBoxSettingDto");
            }
            // Every field of the given DTO is overwritten and nothing new is allocated, so the
            // caller owns the DTO and sees the changes in place.
            selectionBoxSettingDto.IsUsedSelectionBox = IsUsedSelectionBox;
            selectionBoxSettingDto.SelectionBoxType = SelectionBoxType.ToDto();
            selectionBoxSettingDto.ArrangeDirectionType = ArrangeDirectionType.ToDto();
            selectionBoxSettingDto.LinesNum = LinesNum;
            selectionBoxSettingDto.LineSpace = LineSpace;
        }
    }
}
