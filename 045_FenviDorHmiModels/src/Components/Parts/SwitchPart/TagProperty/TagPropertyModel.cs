/*
 * Holds the tag settings of a switch part and converts them to and from TagPropertyInfoDto. These
 * settings are the text source, text library id, overflow and position flags, horizontal and
 * vertical position, graphics animation and per-state texts. Load builds a new model from a DTO
 * through LoadCore, and Save writes the model back into an existing DTO, reusing or creating
 * nested DTOs. Explicit ITagPropertyModel members expose the concrete models through read-only
 * interfaces, and GetItemById looks up one state by its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Window;
using FenviDor.Models;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    /// <summary>
    /// Marked for .NET serialization; all state lives in the auto-properties below.
    /// </summary>
    [Serializable]
    public class TagPropertyModel : ModelBaseModel, ITagPropertyModel
    {
        public TagTextSourceUsingType TagTextSourceUsingType { get; set; }

        public bool IsLanguageIndependent { get; set; }

        public Guid TextLibId { get; set; }
        
        public bool IsDecisionTagOverflow { get; set; }

        public bool IsAllowSettingDifferentPosition { get; set; }

        #region Implementation of ITagPropertyModel

        public TagHorizontalPositionModel TagHorizontalPosition { get; set; }

        /// <summary>
        /// The explicit interface members return the same concrete objects typed as read-only
        /// interfaces. They are null when the loaded DTO had no matching section.
        /// </summary>
        ITagHorizontalPositionModel ITagPropertyModel.TagHorizontalPosition
        {
            get { return TagHorizontalPosition; }
        }

        public TagVerticalPositionModel TagVerticalPosition { get; set; }

        ITagVerticalPositionModel ITagPropertyModel.TagVerticalPosition
        {
            get { return TagVerticalPosition; }
        }

        public GraphicsAnimationModel GraphicsAnimation { get; set; }

        IReadonlyGraphicsAnimation ITagPropertyModel.GraphicsAnimation
        {
            get { return GraphicsAnimation; }
        }

        /// <summary>
        /// Left null by Load when the DTO had no state list, and GetItemById then throws.
        /// </summary>
        public List<TagStateModel> TagStateInfos { get; set; }

        /// <summary>
        /// The id is validated first. Single then requires exactly one state with that id: none or
        /// duplicates throw InvalidOperationException, and a null list throws
        /// ArgumentNullException.
        /// </summary>
        public ITagStateModel GetItemById(int statusId)
        {
            //参数检验
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            return TagStateInfos.Single(t => t.Id == statusId);
        }

        /// <summary>
        /// Returns the live list itself typed as an enumerable, not a copy.
        /// </summary>
        IEnumerable<ITagStateModel> ITagPropertyModel.TagStateInfos
        {
            get { return TagStateInfos; }
        }

        #endregion

        /// <summary>
        /// 加载。
        /// </summary>
        /// <param name="tagPropertyInfoDto"><see cref="TagPropertyInfoDto"/>。</param>
        /// <returns>属性信息。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="tagPropertyInfoDto"/> 是 null。</exception>
        [NotNull]
        public static TagPropertyModel Load(TagPropertyInfoDto tagPropertyInfoDto)
        {
            if (tagPropertyInfoDto == null)
            {
                throw new ArgumentNullException("tagPropertyInfoDto");
            }
           
            var tagPropertyInfo = new TagPropertyModel();
            // LoadCore is private, so this factory is the only way here to fill a model from a
            // DTO, and each call starts from a fresh instance with default values.
            tagPropertyInfo.LoadCore(tagPropertyInfoDto);
            return tagPropertyInfo;
        }

        void LoadCore(TagPropertyInfoDto tagPropertyInfoDto)
        {

            // Scalars are copied unconditionally, with the text source type converted from its DTO
            // form by FromDto.
            this.TagTextSourceUsingType = tagPropertyInfoDto.TagTextSourceUsingType.FromDto();
            this.TextLibId = tagPropertyInfoDto.TextLibId;
            this.IsDecisionTagOverflow = tagPropertyInfoDto.IsDecisionTagOverflow;
            this.IsAllowSettingDifferentPosition = tagPropertyInfoDto.IsAllowSettingDifferentPosition;

            // Each nested section is loaded only when the DTO has it; otherwise the property keeps
            // its default of null.
            if (tagPropertyInfoDto.TagHorizontalPosition != null)
            {
                this.TagHorizontalPosition = TagHorizontalPositionModel.Load(tagPropertyInfoDto.TagHorizontalPosition);
            }

            if (tagPropertyInfoDto.TagVerticalPosition != null)
            {
                this.TagVerticalPosition = TagVerticalPositionModel.Load(tagPropertyInfoDto.TagVerticalPosition);
            }

            if (tagPropertyInfoDto.GraphicsAnimation != null)
            {
                this.GraphicsAnimation = GraphicsAnimationModel.Load(tagPropertyInfoDto.GraphicsAnimation);
            }

            if (tagPropertyInfoDto.TagStateInfos != null)
            {
                // Each state DTO becomes a new TagStateModel through TagStateModel.Load, keeping
                // the list order.
                this.TagStateInfos = tagPropertyInfoDto.TagStateInfos.Select(TagStateModel.Load).ToList();
            }
            this.IsLanguageIndependent = tagPropertyInfoDto.IsLanguageIndependent;
        }

        /// <summary>
        /// 保存。
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="tagPropertyInfoDto"/> 是 null。</exception>
        public void Save(TagPropertyInfoDto tagPropertyInfoDto)
        {
            if (tagPropertyInfoDto == null)
            {
                throw new ArgumentNullException("tagPropertyInfoDto");
            }

            // The DTO's scalar fields are always overwritten; the nested sections below follow
            // different rules.
            tagPropertyInfoDto.TagTextSourceUsingType = this.TagTextSourceUsingType.ToDto();
            tagPropertyInfoDto.TextLibId = this.TextLibId;
            tagPropertyInfoDto.IsDecisionTagOverflow = this.IsDecisionTagOverflow;
            tagPropertyInfoDto.IsAllowSettingDifferentPosition = this.IsAllowSettingDifferentPosition;

            // A section present in the model updates the DTO's existing object in place, or a new
            // one when the DTO lacks it. A null section in the model leaves the DTO's value
            // untouched, so Save never clears a section.
            if (this.TagHorizontalPosition != null)
            {
                if (tagPropertyInfoDto.TagHorizontalPosition == null)
                {
                    tagPropertyInfoDto.TagHorizontalPosition = new TagHorizontalPositionInfoDto();
                }
                this.TagHorizontalPosition.Save(tagPropertyInfoDto.TagHorizontalPosition);
            }

            if (this.TagVerticalPosition != null)
            {
                if (tagPropertyInfoDto.TagVerticalPosition == null)
                {
                    tagPropertyInfoDto.TagVerticalPosition = new TagVerticalPositionInfoDto();
                }
                this.TagVerticalPosition.Save(tagPropertyInfoDto.TagVerticalPosition);
            }

            if (this.GraphicsAnimation != null)
            {
                if (tagPropertyInfoDto.GraphicsAnimation == null)
                {
                    tagPropertyInfoDto.GraphicsAnimation = new GraphicsAnimationDto();
                }
                this.GraphicsAnimation.Save(tagPropertyInfoDto.GraphicsAnimation);
            }

            // The state list is replaced by a fresh list of new DTOs, one per state in order,
            // instead of being updated in place. A null model list leaves the DTO's list as it
            // was.
            if (this.TagStateInfos != null)
            {
                tagPropertyInfoDto.TagStateInfos = this.TagStateInfos.Select(t =>
                                                                             {
                                                                                 var info = new TagStateInfoDto();
                                                                                 t.Save(info);
                                                                                 return info;
                                                                             }).ToList();
            }
            tagPropertyInfoDto.IsLanguageIndependent = this.IsLanguageIndependent;
        }
    }
}
