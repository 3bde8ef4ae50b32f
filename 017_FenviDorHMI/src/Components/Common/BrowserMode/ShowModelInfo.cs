/*
 * Holds the browser-mode display settings as CSLA-managed properties backed by a ShowModelData: a
 * display format number, a click-edit switch and two focus colour strings. The instance is created
 * with a dependency resolver and then filled by Load. Load keeps the device and address-label
 * services and copies the data's four values into the properties. It returns the same instance, so
 * creating and loading can be chained.
 */
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Models;
using FenviDor.Model;
using System;
using System.Windows;

namespace FenviDor.Hmi.Components.Common.BrowserMode
{
    /// <summary>
    /// 报表显示模式
    /// </summary>
    public class ShowModelInfo : DataModelBase<ShowModelInfo, ShowModelData>
    {
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// <see cref="这是显示格式属性"/>
        /// </summary>
        public static readonly PropertyInfo<int> displayFormatProperty = RegisterProperty<int>(c => c.DisplayFormat);
        /// <summary>
        /// Each accessor goes through its registered PropertyInfo, so CSLA can track changes and
        /// run rules for it; a plain backing field would skip both.
        /// </summary>
        public int DisplayFormat
        {
            get => GetProperty(displayFormatProperty);
            set => SetProperty(displayFormatProperty, value);
        }

        /// <summary>
        /// <see cref="这是单击编辑开关属性"/>
        /// </summary>
        public static readonly PropertyInfo<bool> clickEditProperty = RegisterProperty<bool>(c => c.ClickEdit);
        public bool ClickEdit
        {
            get => GetProperty(clickEditProperty);
            set => SetProperty(clickEditProperty, value);
        }

        /// <summary>
        /// <see cref="这是单元格被聚焦颜色属性"/>
        /// </summary>
        public static readonly PropertyInfo<string> cellFocusColorProperty = RegisterProperty<string>(c => c.CellFocusColor);
        public string CellFocusColor
        {
            get => GetProperty(cellFocusColorProperty);
            set => SetProperty(cellFocusColorProperty, value);
        }

        /// <summary>
        /// <see cref="这是字元被聚焦颜色属性"/>
        /// </summary>
        public static readonly PropertyInfo<string> characterFocusColorColorProperty = RegisterProperty<string>(c => c.CharacterFocusColor);
        public string CharacterFocusColor
        {
            get => GetProperty(characterFocusColorColorProperty);
            set => SetProperty(characterFocusColorColorProperty, value);
        }

        /// <summary>
        /// 设备服务
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        /// <summary>
        /// 设备标签服务
        /// </summary>
        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// A null resolver throws here, so no instance exists without one.
        /// </summary>
        public ShowModelInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="data"></param>
        /// <param name="deviceService"></param>
        /// <param name="addressLabelService"></param>
        /// <returns></returns>
        public ShowModelInfo Load([NotNull] ShowModelData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            // Arguments are checked in order, so a null data argument throws only after both
            // services have already been stored on this instance.
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // BypassPropertyChecks makes the setters below load values without running rules,
            // authorization or change notification, so loading is not treated as an edit.
            using (BypassPropertyChecks)
            {
                DisplayFormat = data.DisplayFormat;
                ClickEdit = data.ClickEdit;
                CellFocusColor = data.CellFocusColor;
                CharacterFocusColor = data.CharacterFocusColor;
            }

            // Returning this lets callers resolve and load in one expression, as
            // EffectiveConditionInfo does with its child condition infos.
            return this;
        }
    }
}
