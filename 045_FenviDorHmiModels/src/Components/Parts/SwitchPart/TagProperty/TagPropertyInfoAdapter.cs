/*
 * Wraps a TagData object as the tag property model that TagPropertyChecker and
 * TagPropertyLocationManager read. It exposes the text source type, language independence, text
 * library id, horizontal and vertical position, animation settings and the tag's states. Most
 * properties read the tag directly. Position and animation are returned as newly built model
 * objects filled with copied values, and states are projected through TagStateInfoAdapter. The
 * constructor sets Tag first and then builds Items from the states, and the static constructor
 * maps changes on the tag's fields to property change notifications.
 */
using System;
using System.Linq;
using System.Windows;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.Tag;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    /// <summary>
    /// @brief Tag基本信息模型转换器类
    /// 
    /// 内容摘要：Tag基本信息模型转换器类的实现文件，
    /// 此文件实现了Tag基本信息模型转换器类的类型
    /// </summary>
    public class TagPropertyInfoAdapter : ReactiveObject,ITagPropertyModel
    {
        #region 字段

        /// <summary>
        /// Set once in the constructor from the states present at that moment.
        /// </summary>
        private ReadOnlyContinuousCollection<ITagStateModel> _items;
        /// <summary>
        /// Backing store for Tag; every other property reads through it.
        /// </summary>
        private TagData _tag;

        #endregion

        #region 属性
        /// <summary>
        /// 获取或设置 <see cref="TagTextSourceUsingType"/> 的值。
        /// </summary>
        /// <value><see cref="TagTextSourceUsingType"/> 的值。</value>
        public TagTextSourceUsingType TagTextSourceUsingType
        {
            // Converted through the extension method FromUsingType; TagPropertyChecker validates
            // only when this yields TextLib.
            get { return Tag.UsingType.FromUsingType(); }
        }

        /// <summary>
        /// 获取或设置 <see cref="IsLanguageIndependent"/> 的值。
        /// </summary>
        /// <value><see cref="IsLanguageIndependent"/> 的值。</value>
        public bool IsLanguageIndependent
        {
            get { return Tag.IsLanguageIndependent; }
        }

        /// <summary>
        /// 获取或设置 <see cref="IsAllowSettingDifferentPosition"/> 的值。
        /// </summary>
        /// <value><see cref="IsAllowSettingDifferentPosition"/> 的值。</value>
        public bool IsAllowSettingDifferentPosition
        {
            get { return Tag.IsAllowSettingDifferentPosition; }
            // Apart from Tag, this is the only writable property here; the value goes straight
            // into the tag.
            set { Tag.IsAllowSettingDifferentPosition = value; }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagPropertyModel.TextLibId" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagPropertyModel.TextLibId" /> 的值。
        /// </value>
        public Guid TextLibId
        {
            // A null id is reported as Guid.Empty so that consumers see a single non-nullable
            // value; TagPropertyChecker treats Guid.Empty as no entry selected.
            get { return (Tag.TextLibraryId == null) ? Guid.Empty : (Guid)Tag.TextLibraryId; }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagPropertyModel.TagHorizontalPosition" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagPropertyModel.TagHorizontalPosition" /> 的值。
        /// </value>
        public ITagHorizontalPositionModel TagHorizontalPosition
        {
            get
            {
                // The result is a separate object that receives copied values and is given no
                // reference to Tag.
                var result = new TagHorizontalPositionModel
                {
                    TagHorizontalAlignmentType = Tag.HorizontalAlignment.FromHorizontalAlignment()
                };
                // Center gives 0, Left with Margin.Left 10 gives 10, and Right gives Margin.Right;
                // any other alignment, such as Stretch, matches no case and leaves Margin
                // unassigned.
                switch (Tag.HorizontalAlignment)
                {
                    case HorizontalAlignment.Center:
                        result.Margin = 0;
                        break;
                    case HorizontalAlignment.Left:
                        result.Margin = Tag.Margin.Left;
                        break;
                    case HorizontalAlignment.Right:
                        result.Margin = Tag.Margin.Right;
                        break;
                }
                return result;
            }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagPropertyModel.TagVerticalPosition" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagPropertyModel.TagVerticalPosition" /> 的值。
        /// </value>
        public ITagVerticalPositionModel TagVerticalPosition
        {
            get
            {
                var result = new TagVerticalPositionModel { TagVerticalAlignmentType = Tag.VerticalAlignment.FromVerticalAlignment() };
                // Follows the same pattern vertically: Top reads Margin.Top, Bottom reads
                // Margin.Bottom, Center gives 0, and Stretch assigns nothing.
                switch (Tag.VerticalAlignment)
                {
                    case VerticalAlignment.Center:
                        result.Margin = 0;
                        break;
                    case VerticalAlignment.Top:
                        result.Margin = Tag.Margin.Top;
                        break;
                    case VerticalAlignment.Bottom:
                        result.Margin = Tag.Margin.Bottom;
                        break;
                }
                return result;
            }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagPropertyModel.TagStateInfos" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagPropertyModel.TagStateInfos" /> 的值。
        /// </value>
        public System.Collections.Generic.IEnumerable<ITagStateModel> TagStateInfos
        {
            // A deferred query: each enumeration creates new TagStateInfoAdapter objects for the
            // current Statuses, so adapters from different enumerations are distinct instances.
            get { return Tag.Statuses.Select(t => new TagStateInfoAdapter(t)); }
        }

        /// <summary>
        /// 获取或设置 <see cref="Items"/> 的值。
        /// </summary>
        /// <value><see cref="Items"/> 的值。</value>
        public ReadOnlyContinuousCollection<ITagStateModel> Items
        {
            get { return _items; }
            private set
            {
                // Assigning a collection equal by == to the current one raises no notification.
                if (value == _items)
                {
                    return;
                }
                _items = value;
                OnPropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// 获取或设置 <see cref="Tag"/> 的值。
        /// </summary>
        /// <value><see cref="Tag"/> 的值。</value>
        public TagData Tag
        {
            get { return _tag; }
            set
            {
                // Assigning an object equal by == to the current one raises no notification.
                if (value == _tag)
                {
                    return;
                }
                _tag = value;
                OnPropertyChanged(() => Tag);
            }
        }

        #endregion

        #region 构造器

        /// <summary>
        /// 初始化 <see cref="TagPropertyInfoAdapter"/> 类的新实例。
        /// </summary>
        /// <param name="tagData">TagData对象。</param>
        public TagPropertyInfoAdapter([NotNull]TagData tagData)
        {
            // Checked first because TagStateInfos, used by the Items line below, dereferences Tag.
            if (tagData == null)
            {
                throw new ArgumentNullException("tagData");
            }

            Tag = tagData;

            // Must follow the Tag assignment because TagStateInfos reads Tag; the states are
            // copied into an observable collection and wrapped by an identity Select to get a
            // read-only continuous collection.
            Items = TagStateInfos.ToObservableCollection().Select(t => t);
        }

        /// <summary>
        /// 注册属性的级联关系。
        /// </summary>
        static TagPropertyInfoAdapter()
        {

            // Runs once per type; each chain raises a notification for the named property when any
            // listed path on an instance's tag changes.
            var reactiveBus = Register<TagPropertyInfoAdapter>();

            //级联刷新TagTextSourceUsing
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.TagTextSourceUsingType))
                .OnChanged(t => t.Tag.UsingType);

            //级联刷新IsLanguageIndependent
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.IsLanguageIndependent))
                .OnChanged(t => t.Tag.IsLanguageIndependent);

            //级联刷新IsAllowSettingDifferentPosition
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.IsAllowSettingDifferentPosition))
                .OnChanged(t => t.Tag.IsAllowSettingDifferentPosition);

            //级联刷新TextLibId
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.TextLibId))
                .OnChanged(t => t.Tag.TextLibraryId);
            
            //级联刷新TagHorizontalPosition
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.TagHorizontalPosition))
                .OnChanged(t => t.Tag.HorizontalAlignment)
                .OnChanged(t => t.Tag.Margin);

            //级联刷新TagVerticalPosition
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.TagVerticalPosition))
                .OnChanged(t => t.Tag.VerticalAlignment)
                .OnChanged(t => t.Tag.Margin);

            //级联刷新TagStateInfos
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.TagStateInfos))
                .OnChanged(t => t.Tag.Statuses);

            //级联刷新Items
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.Items))
                .OnChanged(t => t.Tag.Statuses);

            //级联刷新IsDecisionTagOverflow
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.IsDecisionTagOverflow))
                .OnChanged(t => t.Tag.IsDecisionTagOverflow);
        }

        #endregion

        #region 其他方法

        /// <summary>
        /// 返回指定Id的TagStatus
        /// </summary>
        /// <param name="statusId">TagStatus的Id.</param>
        public ITagStateModel GetItemById(int statusId)
        {
            // First throws InvalidOperationException when no state has the given id; otherwise it
            // returns the adapter created for that state during this enumeration.
            return TagStateInfos.First(t => t.Id == statusId);
        }

        #endregion

        #region Implementation of ITagModel
        /// <summary>
        /// 获取或设置 <see cref="ITagModel.GraphicsAnimation"/> 的值。
        /// </summary>
        /// <value><see cref="ITagModel.GraphicsAnimation"/> 的值。</value>
        public IReadonlyGraphicsAnimation GraphicsAnimation
        {
            get
            {
                // Speed, step and direction are copied only when animation is used; otherwise they
                // are not assigned here.
                var gaData = new GraphicsAnimationModel()
                {
                    IsUsedAnimation = Tag.Animation.UseAnimation
                };
                if (gaData.IsUsedAnimation)
                {
                	gaData.Speed = Tag.Animation.Usage.Speed;
                	gaData.Step = Tag.Animation.Usage.Step;  
                    gaData.AnimationDirectionType = Tag.Animation.Usage.AnimationDirectionType; 
                }
               
                return gaData;
            }
        }

        /// <summary>
        /// 获取是否是决策器节点溢出
        /// </summary>
        public bool IsDecisionTagOverflow
        {
            // Read straight from the tag; its change notification is registered in the static
            // constructor.
            get { return Tag.IsDecisionTagOverflow; }
        }
        
        #endregion
    }
}
