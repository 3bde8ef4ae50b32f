/*
 * Adapts a TagData object to ITagPropertyModel so build code can read tag settings as models.
 * Alignment, margin, text library id, status list and animation settings are converted into new
 * model objects each time a property is read. IsAllowSettingDifferentPosition reads from and
 * writes to the wrapped tag. The status adapter sequence built at construction is kept for Items.
 * The constructor requires a non-null TagData.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.Animation;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ContinuousLinq;

namespace FenviDor.Build.Adapter
{
    public class TagPropertyInfoBuildAdapter: ITagPropertyModel
    {
        public TagTextSourceUsingType TagTextSourceUsingType => Tag.UsingType.FromUsingType();
        
        public bool IsLanguageIndependent => Tag.IsLanguageIndependent;


        public bool IsAllowSettingDifferentPosition
        {
            get
            {
                return Tag.IsAllowSettingDifferentPosition;
            }
            // Setting this changes the wrapped TagData itself, so every reader of that tag sees
            // the new value.
            set { Tag.IsAllowSettingDifferentPosition = value; }
        }
        /// <summary>
        /// A null TextLibraryId is reported as Guid.Empty.
        /// </summary>
        public Guid TextLibId => Tag.TextLibraryId ?? Guid.Empty;

        public ITagHorizontalPositionModel TagHorizontalPosition
        {
            get
            {
                TagHorizontalPositionModel tagHorizontalPositionModel = new TagHorizontalPositionModel
                {
                    TagHorizontalAlignmentType = Tag.HorizontalAlignment.FromHorizontalAlignment(),
                };

                // The margin comes from the side the tag is aligned to. For example, with Margin
                // (5,0,8,0), Left gives 5, Right gives 8 and Center gives 0. Any other alignment,
                // such as Stretch, leaves Margin unassigned.
                switch (Tag.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        tagHorizontalPositionModel.Margin = Tag.Margin.Left;
                        break;
                    case HorizontalAlignment.Right:
                        tagHorizontalPositionModel.Margin = Tag.Margin.Right;
                        break;
                    case HorizontalAlignment.Center:
                        tagHorizontalPositionModel.Margin = 0;
                        break;
                }

                return tagHorizontalPositionModel;
            }
        }
        public ITagVerticalPositionModel TagVerticalPosition
        {
            get
            {
                TagVerticalPositionModel tagVerticalPositionModel = new TagVerticalPositionModel
                {
                    TagVerticalAlignmentType = Tag.VerticalAlignment.FromVerticalAlignment(),
                };

                // The vertical case works the same way. Top takes Margin.Top, Bottom takes
                // Margin.Bottom and Center gives 0. Stretch leaves Margin unassigned.
                switch (Tag.VerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        tagVerticalPositionModel.Margin = Tag.Margin.Top;
                        break;
                    case VerticalAlignment.Bottom:
                        tagVerticalPositionModel.Margin = Tag.Margin.Bottom;
                        break;
                    case VerticalAlignment.Center:
                        tagVerticalPositionModel.Margin = 0;
                        break;
                }

                return tagVerticalPositionModel;
            }

        }
        /// <summary>
        /// Each read of this property runs the query again and wraps every entry of Tag.Statuses in
        /// a new TagStateInfoBuildAdapter.
        /// </summary>
        public IEnumerable<ITagStateModel> TagStateInfos => from t in Tag.Statuses select new TagStateInfoBuildAdapter(t);

        public IEnumerable<ITagStateModel> Items => _tagModelTagStateInfos;

        public TagData Tag { get; }
        private readonly IEnumerable<ITagStateModel> _tagModelTagStateInfos;
        public TagPropertyInfoBuildAdapter([NotNull] TagData tagData)
        {
            if (tagData == null)
                throw new ArgumentNullException(nameof(tagData));
            Tag = tagData;

            // Items returns the sequence captured here. TagStateInfos builds a new one on every
            // access.
            _tagModelTagStateInfos = TagStateInfos;
        }

        public ITagStateModel GetItemById(int statusId)
        {
            // First throws InvalidOperationException if no status has this id. If several share
            // it, the first match is returned.
            return TagStateInfos.First(t => t.Id == statusId);
        }

        public IReadonlyGraphicsAnimation GraphicsAnimation
        {
            get
            {
                var g = new GraphicsAnimationModel
                {
                    IsUsedAnimation = Tag.Animation.UseAnimation,
                };

                // Speed, step and direction are copied only when animation is enabled; otherwise
                // they keep the model's own initial values.
                if (g.IsUsedAnimation)
                {
                    g.Speed = Tag.Animation.Usage.Speed;
                    g.Step = Tag.Animation.Usage.Step;
                    g.AnimationDirectionType = Tag.Animation.Usage.AnimationDirectionType;
                }

                return g;
            }
        }

        public bool IsDecisionTagOverflow => Tag.IsDecisionTagOverflow;
    }
}
