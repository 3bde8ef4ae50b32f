/*
 * Models a table component and copies it to and from TableInfoDto. The table is made of three
 * parts: normal settings, display settings and control settings. Each part is loaded and saved by
 * its own model type, and the shared component data then goes through the ComponentBaseModel
 * overloads. The explicit ITableModel properties expose the same three parts as interfaces, the
 * view the table providers, checkers and location managers work on.
 */
#region

using System;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.Table;
using FenviDor.Hmi.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using Newtonsoft.Json;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table
{
    /// <summary>
    ///     表格模型类
    /// </summary>
    [Serializable]
    public class TableModel : ComponentBaseModel, ITableModel
    {
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Table; }
        }

        /// <summary>
        ///     获取图元位置
        /// </summary>
        public override IGraphicPosition Position
        {
            // Position comes from NormalInfo, so reading it while NormalInfo is null throws
            // NullReferenceException.
            get { return NormalInfo.Position; }
        }
        /// <summary>
        /// 表格参数
        /// </summary>
        public TableNormalModel NormalInfo { get; set; }
        public DisplaySettingModel DisplaySettingInfo { get; set; }
        public ControlSettingsPropertyModel ControlSettingInfo { get; set; }

        /// <summary>
        /// Returns the same object as the public property, typed as the interface.
        /// </summary>
        ITableNormalModel ITableModel.NormalInfo
        {
            get
            {
                return this.NormalInfo;
            }
        }

        IControlSettingsPropertyModel ITableModel.ControlSettingInfo
        {
            get
            {
                return this.ControlSettingInfo;
            }
        }

        IDisplaySettingModel ITableModel.DisplaySettingInfo
        {
            get
            {
                return this.DisplaySettingInfo;
            }
        }

        /// <summary>
        /// Hides the base Load so that a TableInfoDto yields a TableModel; a null dto throws
        /// ArgumentNullException.
        /// </summary>
        [NotNull]
        public new static TableModel Load(TableInfoDto tableInfoDto)
        {
            if (tableInfoDto == null)
            {
                throw new ArgumentNullException("tableInfoDto");
            }
            var model = new TableModel();
            model.LoadCore(tableInfoDto);
            return model;
        }

        private new void LoadCore(TableInfoDto tableInfoDto)
        {
            // Each part is loaded only when the dto carries it. A missing part leaves the property
            // null, and members that read NormalInfo, such as Position, then throw.
            if (tableInfoDto.NormalInfo != null)
            {
                this.NormalInfo = TableNormalModel.Load(tableInfoDto.NormalInfo);
            }
            if (tableInfoDto.DisplaySettingInfo != null)
            {
                this.DisplaySettingInfo = DisplaySettingModel.Load(tableInfoDto.DisplaySettingInfo);
            }
            if (tableInfoDto.ControlSettingInfo != null)
            {
                this.ControlSettingInfo = ControlSettingsPropertyModel.Load(tableInfoDto.ControlSettingInfo);
            }
            // The cast picks the base overload that loads the shared component fields. Without it
            // the call would bind back to this more specific method and recurse.
            this.LoadCore((FenviDor.Components.ComponentBaseDto)tableInfoDto);

        }

        public TableInfoDto Save(TableInfoDto tableInfoDto)
        {
            if (tableInfoDto == null)
            {
                throw new ArgumentNullException("tableInfoDto");
            }
            // Missing dto parts are created before saving into them, and existing ones are
            // overwritten in place. A null model part leaves the dto part untouched rather than
            // removing it.
            if (this.NormalInfo != null)
            {
                if (tableInfoDto.NormalInfo == null)
                {
                    tableInfoDto.NormalInfo = new TableNormalInfoDto();
                }
                this.NormalInfo.Save(tableInfoDto.NormalInfo);
            }
            if (this.DisplaySettingInfo != null)
            {
                if (tableInfoDto.DisplaySettingInfo == null)
                {
                    tableInfoDto.DisplaySettingInfo = new DisplaySettingInfoDto();
                }
                this.DisplaySettingInfo.Save(tableInfoDto.DisplaySettingInfo);
            }
            if (this.ControlSettingInfo != null)
            {
                if (tableInfoDto.ControlSettingInfo == null)
                {
                    tableInfoDto.ControlSettingInfo = new ControlSettingsPropertyInfoDto();
                }
                this.ControlSettingInfo.Save(tableInfoDto.ControlSettingInfo);
            }
            // The cast selects the base Save for the shared component fields for the same reason
            // as in LoadCore; without it this overload would call itself.
            this.Save((FenviDor.Components.ComponentBaseDto)tableInfoDto);

            // Returns the dto it was given, now filled, so calls can be chained.
            return tableInfoDto;
        }


    }
}
