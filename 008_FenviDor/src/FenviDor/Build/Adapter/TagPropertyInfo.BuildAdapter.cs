/*
 * Adapts a TagData object to the ITagPropertyModel interface so build code can read the tag's text
 * source, language, position, state and animation settings as model objects. Position and
 * animation getters build a new model on every read, so edits to a returned model do not reach the
 * tag. State entries are TagData.Statuses projected into TagStateInfoBuildAdapter wrappers. The
 * constructor stores one projection for Items, while TagStateInfos and GetItemById create a fresh
 * projection on each access.
 */
using System.Collections.Generic;
using System.Linq;
using ContinuousLinq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.Animation;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.Tag;

namespace FenviDor.Build.Adapter
{
    /// <summary>Tag情報ビルドアダプタです。</summary>
    public class TagPropertyInfoBuildAdapter : ITagPropertyModel
    {
        /// <summary>状態一覧</summary>
        private readonly IEnumerable<ITagStateModel> _TagStateInfos;

        /// <summary>Tag情報</summary>
        private readonly TagData _tag;

        /// <summary>先行で参照する場所を管理するか取得します。</summary>
        public TagTextSourceUsingType TagTextSourceUsingType => _tag.UsingType.FromUsingType();

        /// <summary>言語非依存かどうか取得します。</summary>
        public bool IsLanguageIndependent => _tag.IsLanguageIndependent;

        /// <summary>位置設定を変更可能かどうか設定します。</summary>
        public bool IsAllowSettingDifferentPosition
        {
            // Reads and writes pass straight through to the wrapped tag; this is the only member
            // of the adapter that changes TagData.
            get => _tag.IsAllowSettingDifferentPosition;
            set => _tag.IsAllowSettingDifferentPosition = value;
        }

        /// <summary>選択されているTextID（Tag情報）</summary>
        public System.Guid TextLibId => _tag.TextLibraryId ?? System.Guid.Empty;

        /// <summary>Tag位置情報設定を取得します。</summary>
        public ITagHorizontalPositionModel TagHorizontalPosition
        {
            // A new TagHorizontalPositionModel is built on each read, so changing its Margin or
            // alignment does not update the tag.
            get
            {
                ITagHorizontalPositionModel tagHorizontalPositionModel = null;

                // Only the margin on the side the tag is aligned to is used; for example, Left
                // alignment with a margin of (4,0,8,0) yields Margin 4, while Right alignment with
                // the same margin yields 8.
                switch (_tag.HorizontalAlignment)
                {
                    case System.Windows.HorizontalAlignment.Left:
                        tagHorizontalPositionModel = new TagHorizontalPositionModel
                        {
                            TagHorizontalAlignmentType =
                                _tag.HorizontalAlignment.FromHorizontalAlignment(),
                            Margin = _tag.Margin.Left,
                        };
                        break;
                    case System.Windows.HorizontalAlignment.Right:
                        tagHorizontalPositionModel = new TagHorizontalPositionModel
                        {
                            TagHorizontalAlignmentType =
                                _tag.HorizontalAlignment.FromHorizontalAlignment(),
                            Margin = _tag.Margin.Right,
                        };
                        break;
                    // Stretch, and Center by falling through to default, get a margin of 0,
                    // because the tag is not anchored to a single side.
                    case System.Windows.HorizontalAlignment.Stretch:
                    default:
                        tagHorizontalPositionModel = new TagHorizontalPositionModel
                        {
                            TagHorizontalAlignmentType =
                                _tag.HorizontalAlignment.FromHorizontalAlignment(),
                            Margin = 0D,
                        };

                        break;
                }

                return tagHorizontalPositionModel;
            }
        }

        /// <summary>Tag位置情報設定を取得します。</summary>
        public ITagVerticalPositionModel TagVerticalPosition
        {
            // Like the horizontal getter, this returns a new model on each read that is detached
            // from the tag.
            get
            {
                ITagVerticalPositionModel tagVerticalPositionModel = null;

                // Top takes Margin.Top and Bottom takes Margin.Bottom; for example, a margin of
                // (0,2,0,6) yields 2 for Top and 6 for Bottom.
                switch (_tag.VerticalAlignment)
                {
                    case System.Windows.VerticalAlignment.Top:
                        tagVerticalPositionModel = new TagVerticalPositionModel
                        {
                            TagVerticalAlignmentType =
                                _tag.VerticalAlignment.FromVerticalAlignment(),
                            Margin = _tag.Margin.Top,
                        };
                        break;
                    case System.Windows.VerticalAlignment.Bottom:
                        tagVerticalPositionModel = new TagVerticalPositionModel
                        {
                            TagVerticalAlignmentType =
                                _tag.VerticalAlignment.FromVerticalAlignment(),
                            Margin = _tag.Margin.Bottom,
                        };
                        break;
                    // Center and Stretch, plus any other value, report a margin of 0.
                    case System.Windows.VerticalAlignment.Center:
                    case System.Windows.VerticalAlignment.Stretch:
                    default:
                        tagVerticalPositionModel = new TagVerticalPositionModel
                        {
                            TagVerticalAlignmentType =
                                _tag.VerticalAlignment.FromVerticalAlignment(),
                            Margin = 0D,
                        };
                        break;
                }

                return tagVerticalPositionModel;
            }
        }

        /// <summary>Tag状態情報一覧を取得します。</summary>
        public IEnumerable<ITagStateModel> TagStateInfos =>
            ContinuousQueryExtension.Select(_tag.Statuses, t => new TagStateInfoBuildAdapter(t));

        /// <summary>Tag情報を取得します。</summary>
        public IEnumerable<ITagStateModel> Items => _TagStateInfos;

        /// <summary>Tag情報を取得します。</summary>
        public TagData Tag => _tag;

        /// <summary>指定Idの状態を取得します。</summary>
        /// <param name="statusId">TagStatus Id</param>
        /// <returns>ステータスモデルを返します。</returns>
        public ITagStateModel GetItemById(int statusId)
        {
            // This searches a newly projected sequence rather than the stored _TagStateInfos.
            // First throws InvalidOperationException when no state has the given id, and if ids
            // repeat, only the earliest match is returned.
            return TagStateInfos.First(t => t.Id == statusId);
        }

        /// <summary>アニメーション設定を取得します。</summary>
        public IReadonlyGraphicsAnimation GraphicsAnimation
        {
            get
            {
                GraphicsAnimationModel graphicsAnimationModel = null;

                // Direction, step and speed are copied only when animation is enabled. When it is
                // disabled, those fields keep the model's defaults and _tag.Animation.Usage is
                // never read.
                if (_tag.Animation.UseAnimation == true)
                {
                    graphicsAnimationModel = new GraphicsAnimationModel
                    {
                        IsUsedAnimation = _tag.Animation.UseAnimation,
                        AnimationDirectionType = _tag.Animation.Usage.AnimationDirectionType,
                        Step = _tag.Animation.Usage.Step,
                        Speed = _tag.Animation.Usage.Speed
                    };
                }
                else
                {
                    // The disabled case still returns a model rather than null, so callers can
                    // always check IsUsedAnimation.
                    graphicsAnimationModel = new GraphicsAnimationModel
                    {
                        IsUsedAnimation = _tag.Animation.UseAnimation,
                    };
                }

                return graphicsAnimationModel;
            }
        }

        /// <summary>
        /// 分岐タグ記号上限文字数オーバー
        /// </summary>
        public bool IsDecisionTagOverflow
        {
            get => _tag.IsDecisionTagOverflow;
        }

        /// <summary>初期化します。</summary>
        public TagPropertyInfoBuildAdapter([NotNull] TagData tagData)
        {
            // The null check must run before the next line, because TagStateInfos reads
            // _tag.Statuses and would otherwise fail on a null tag.
            _tag = tagData ?? throw new System.ArgumentNullException("tagData");
            // This captures the projection once so that Items always returns the same sequence
            // object for the adapter's lifetime.
            _TagStateInfos = TagStateInfos;
        }

    }
}
