/*
 * Presents one state of a switch-change text model as an IWritableTextModel, so generic text
 * editing code can read and change it. Layout properties (alignment, margin and the position flag)
 * read and write the shared text model directly, so they are common to all its states. Items,
 * AddItem, InsertItem and TryGetTextModelItem act on the state whose Id equals the status id given
 * at construction. Each language entry is wrapped in a new
 * SwitchChangeWritableTextModelItemAdapter on each call, so the wrappers hold no data of their own
 * and writes land in the underlying models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 引用文本库列表的可写文本数据模型适配器。
    /// </summary>
    public class SwitchChangeWritableTextModelAdapter : IWritableTextModel
    {
        /// <summary>
        /// Selects which state of the text model this adapter works on; it is checked once in the
        /// constructor and never changes.
        /// </summary>
        readonly int _statusId;
        private readonly ISwitchChangeTextModel _switchChangeTextModel;


        /// <summary>
        /// 获取文本使用类型。
        /// </summary>
        public TextUsingType UsingType
        {
            // Converts the model's own text source enum to TextUsingType with an extension method
            // on each read.
            get { return _switchChangeTextModel.SwitchChangeTextSourceUsingType.TextSourceUsingTypeConverter(); }
        }

        /// <summary>
        /// 获取所引用的文本库编号。
        /// </summary>
        public Guid TextLibraryId
        {
            get { return _switchChangeTextModel.TextLibId; }
        }

        /// <summary>
        /// 获取所引用的文本库条目数据模型当前状态编号。
        /// </summary>
        public int TextLibraryStatusId
        {
            get { return _statusId; }
        }

        /// <summary>
        /// 获取或设置引用控件自身标签进行文本的布局设置，或采用所引用的文本库的文本设置。
        /// <value>true,表示控件标签进行文本的布局设置；false,采用所引用的文本库的文本设置。</value>
        /// </summary>
        public bool UsePositionSettingsOfItem
        {
            get { return _switchChangeTextModel.IsAllowSettingDifferentPosition; }
            set { _switchChangeTextModel.IsAllowSettingDifferentPosition = value; }
        }

        /// <summary>
        /// 获取或设置文本水平位置。
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _switchChangeTextModel.TagHorizontalPosition.TagHorizontalAlignmentType.GetHorizontalAlignment(); }
            set { _switchChangeTextModel.TagHorizontalPosition.TagHorizontalAlignmentType =value.GetTagHorizontalAlignmentType(); }
        }

        /// <summary>
        /// 获取或设置文本垂直位置。
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get { return _switchChangeTextModel.TagVerticalPosition.TagVerticalAlignmentType.GetVerticalAlignment(); }
            set { _switchChangeTextModel.TagVerticalPosition.TagVerticalAlignmentType =value.GetTagVerticalAlignmentType(); }
        }

        /// <summary>
        /// 获取或设置文本边距。
        /// </summary>
        public Thickness Margin
        {
            // The margin is derived from the horizontal and vertical position objects together;
            // the setter writes through the horizontal position while passing the vertical one
            // along.
            get { return _switchChangeTextModel.TagHorizontalPosition.GetMargin(_switchChangeTextModel.TagVerticalPosition); }
            set { _switchChangeTextModel.TagHorizontalPosition.SetMargin(_switchChangeTextModel.TagVerticalPosition, value); }
        }

        /// <summary>
        /// 初始化 SwitchChangeWritableTextModelAdapter 类的新实例。
        /// </summary>
        public SwitchChangeWritableTextModelAdapter([NotNull]ISwitchChangeTextModel switchChangeTextModel, int statusId)
        {
            if (switchChangeTextModel == null)
            {
                throw new ArgumentNullException("switchChangeTextModel");
            }

            // The status id is validated before any field is set, so a rejected id produces no
            // instance.
            TextLibraryIdConstraint.CheckStatusIdArgument(statusId,"statusId");

            _switchChangeTextModel = switchChangeTextModel;
            _statusId = statusId;
        }

        #region IWritableTextModel 成员

        /// <summary>
        /// 获取所有语言文本数据模型集合。
        /// </summary>
        public IEnumerable<IWritableTextModelItem> Items
        {
            get
            {
                // The query is deferred, so each enumeration reflects the current states and
                // builds new wrappers; if several states share the Id, their language entries are
                // concatenated in state order.
                return _switchChangeTextModel.SwitchChangeStateInfos.Where(t => t.Id == _statusId).SelectMany(t => t.LanguageTextInfos)
                    .Select(t => new SwitchChangeWritableTextModelItemAdapter(t));
            }
        }

        /// <summary>
        /// Returns the same sequence as the writable Items, relying on IEnumerable&lt;T&gt;
        /// covariance.
        /// </summary>
        IEnumerable<IReadonlyTextModelItem> IReadonlyTextModel.Items
        {
            get { return Items; }
        }

        /// <summary>
        /// 在列表最后添加新项。
        /// </summary>
        public IWritableTextModelItem AddItem(IReadonlyLanguageConfigItem languageConfig)
        {
            // The entry is stored in the state's list by Add before it is wrapped, and the
            // wrapper's constructor checks its LanguageSN again.
            return new SwitchChangeWritableTextModelItemAdapter(_switchChangeTextModel.GetItemById(_statusId).Add(languageConfig));
        }

        /// <summary>
        /// 在指定位置插入新项。
        /// </summary>
        public IWritableTextModelItem InsertItem(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            // Same as AddItem but at a given position; an index outside 0..Count makes List.Insert
            // throw.
            return new SwitchChangeWritableTextModelItemAdapter(_switchChangeTextModel.GetItemById(_statusId).Insert(index,languageConfig));
        }

        IReadonlyTextModelItem IReadonlyTextModel.TryGetTextModelItem(int languageId)
        {
            return TryGetTextModelItem(languageId);
        }

        /// <summary>
        /// 尝试获取指定语言编号的文本数据模型项。若不存在，则返回 null。
        /// </summary>
        public IWritableTextModelItem TryGetTextModelItem(int languageId)
        {
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            var languageTextInfo=_switchChangeTextModel.GetItemById(_statusId).TryGetItemById(languageId);
            // A missing language yields null instead of a wrapper, as the interface contract for
            // TryGetTextModelItem describes.
            if (languageTextInfo != null)
            {
                return new SwitchChangeWritableTextModelItemAdapter(languageTextInfo);
            }

            return null;    
        }

        #endregion
    }
}
