/*
 * Exposes one language entry's tag position data (TagStatusLanguageData) as a horizontal-position
 * model. Alignment is translated between the WPF HorizontalAlignment stored in the data and the
 * model's TagHorizontalAlignmentType. A single Margin value is mapped onto either the left or the
 * right side of the data's margin, depending on that alignment. Reads and writes go straight
 * through to the wrapped data, and nothing is held here apart from that reference. The static
 * constructor registers change cascades so that edits made to the data from elsewhere raise
 * notifications for both derived properties.
 */
using System;
using System.Windows;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.Tag;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    /// <summary>
    /// @brief Tag横向位置模型转换器类
    /// 
    /// 内容摘要：Tag横向位置模型转换器类的实现文件，
    /// 此文件实现了Tag横向位置模型转换器类的类型
    /// </summary>
    public class TagHorizontalPositionAdapter : ReactiveObject, ITagHorizontalPositionModel
    {
        #region 字段

        /// <summary>
        /// Backing store for TagStatusLanguage; every derived property reads from and writes into
        /// the object it holds.
        /// </summary>
        private TagStatusLanguageData _tagStatusLanguage;

        #endregion

        #region 属性
        /// <summary>
        ///     获取或设置 <see cref = "ITagHorizontalPositionModel.TagHorizontalAlignmentType" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagHorizontalPositionModel.TagHorizontalAlignmentType" /> 的值。
        /// </value>
        public TagHorizontalAlignmentType TagHorizontalAlignmentType
        {
            get
            {
                // Left and Right map one to one; any other stored value, such as Center or
                // Stretch, reads as Center.
                switch (TagStatusLanguage.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        return TagHorizontalAlignmentType.Left;
                    case HorizontalAlignment.Right:
                        return TagHorizontalAlignmentType.Right;
                    default:
                        return TagHorizontalAlignmentType.Center;
                }
            }
            set
            {
                // Anything other than Left or Right, including Center, is stored as
                // HorizontalAlignment.Center, so a Stretch alignment read from the data becomes
                // Center after a read and write back.
                switch (value)
                {
                    case TagHorizontalAlignmentType.Left:
                        TagStatusLanguage.HorizontalAlignment = HorizontalAlignment.Left;
                        break;
                    case TagHorizontalAlignmentType.Right:
                        TagStatusLanguage.HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    default:
                        TagStatusLanguage.HorizontalAlignment = HorizontalAlignment.Center;
                        break;
                }
            }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagHorizontalPositionModel.Margin" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagHorizontalPositionModel.Margin" /> 的值。
        /// </value>
        public double Margin
        {
            get
            {
                // Only the margin side that matches the alignment counts: with Left alignment and
                // Margin.Left 12 the result is 12, whatever Margin.Right holds; with Center the
                // result is 0.
                switch (TagStatusLanguage.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        return TagStatusLanguage.Margin.Left;
                    case HorizontalAlignment.Right:
                        return TagStatusLanguage.Margin.Right;
                    default:
                        return 0;
                }
            }
            set
            {
                // The setter branches on the alignment already stored, so callers must set
                // TagHorizontalAlignmentType before Margin; setting Margin to 8 while Center is
                // stored discards the 8 and zeroes both sides.
                switch (TagStatusLanguage.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        TagStatusLanguage.Margin.Left = value;
                        TagStatusLanguage.Margin.Right = 0;
                        break;
                    case HorizontalAlignment.Right:
                        // For Right alignment with value 8 the data becomes Left 0, Right 8; the
                        // opposite side is cleared, so after any write at most one side is
                        // non-zero.
                        TagStatusLanguage.Margin.Left = 0;
                        TagStatusLanguage.Margin.Right = value;
                        break;
                    default:
                        TagStatusLanguage.Margin.Left = 0;
                        TagStatusLanguage.Margin.Right = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// 获取或设置 <see cref="TagStatusLanguage"/> 的值。
        /// </summary>
        /// <value><see cref="TagStatusLanguage"/> 的值。</value>
        public TagStatusLanguageData TagStatusLanguage
        {
            get { return _tagStatusLanguage; }
            set
            {
                // Assigning an object equal by == to the current one raises no notification.
                if (value == _tagStatusLanguage)
                {
                    return;
                }
                _tagStatusLanguage = value;
                OnPropertyChanged(() => TagStatusLanguage);
            }
        }

        #endregion

        #region 构造器

        /// <summary>
        /// 初始化 <see cref="TagHorizontalPositionAdapter"/> 类的新实例。
        /// </summary>
        /// <param name="tagStatusLanguageData">TagStateData数据对象。</param>
        public TagHorizontalPositionAdapter([NotNull]TagStatusLanguageData tagStatusLanguageData)
        {
            // Checked before assignment because every other property dereferences
            // TagStatusLanguage without a null check.
            if (tagStatusLanguageData == null)
            {
                throw new ArgumentNullException("tagStatusLanguageData");
            }
            TagStatusLanguage = tagStatusLanguageData;
        }

        #endregion

        #region 其他方法

        /// <summary>
        /// 注册属性的级联关系。
        /// </summary>
        static TagHorizontalPositionAdapter()
        {
            // Runs once per type; each Call chain raises a notification for the named property on
            // an instance whenever any listed path on that instance's data changes.
            var reactiveBus = Register<TagHorizontalPositionAdapter>();

            reactiveBus.Call(t => t.OnPropertyChanged(() => t.TagHorizontalAlignmentType))
                .OnChanged(t => t.TagStatusLanguage.HorizontalAlignment);

            // Margin depends on the alignment as well as both sides, because switching alignment
            // changes which side the getter reads even when no margin value moved.
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.Margin))
                .OnChanged(t => t.TagStatusLanguage.Margin.Left)
                .OnChanged(t => t.TagStatusLanguage.Margin.Right)
                .OnChanged(t => t.TagStatusLanguage.HorizontalAlignment);

        }

        #endregion
    }
}
