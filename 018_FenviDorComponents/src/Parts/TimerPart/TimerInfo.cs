/*
 * Models a timer component placed on the graphics design surface as a CSLA child business object
 * that owns two child objects: display settings, which carry its position, and a timer list, which
 * holds the timer entries. An instance is built empty through CreateAsChild, whose Child_Create
 * makes fresh children, or from a TimerInfoDto through FetchAsChild, and is written back by Save,
 * which fills the caller's DTO in place. The position's width, height, X and Y are paired with WPF
 * width, height and canvas left/top, and read or written through the Get/SetUIPropertyValue
 * overrides. The display name combines the component name with a count of timer entries and is
 * rebuilt when the entry collection reports a change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Model;
using FenviDor.GraphicsDesign;
using Timer = FenviDor.GraphicsDesigner.Presentation.Shapes.Timer;

namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时器
    /// </summary>
    [Serializable]
    [ResourceKey("定时器")]
    public class TimerInfo : ComponentBase<TimerInfo>, ITimerModel
    {
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Timer; }
        }

        /// <summary>
        /// The view class Timer; its Name also becomes the root element name in GetViewXamlNode.
        /// </summary>
        public override Type ViewType
        {
            get { return typeof(Timer); }
        }

        #region 属性

        /// <summary>
        /// Registered with a Child relationship, so CSLA treats the settings object as part of this
        /// object's state and bubbles its changes up as ChildChanged.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
        /// <summary>
        /// 显示设置
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            // Private setter: it is assigned only inside BypassPropertyChecks blocks during create
            // and fetch.
            private set{ SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// 获取实体的位置
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Reads through DisplaySettings, so it depends on that child having been created or
            // fetched.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// Child relationship as well; changes to the entry collection reach OnChildChanged below.
        /// </summary>
        public static readonly PropertyInfo<TimerListInfo> TimerListProperty = RegisterProperty<TimerListInfo>(c => c.TimerList, RelationshipTypes.Child);
        /// <summary>
        /// 定时设置信息集合
        /// </summary>
        public TimerListInfo TimerList
        {
            get { return GetProperty(TimerListProperty); }
            private set{ SetProperty(TimerListProperty, value); }
        }

        /// <summary>
        /// Explicit interface member handing the concrete list out as ITimerListModel.
        /// </summary>
        ITimerListModel ITimerModel.TimerList
        {
            get { return TimerList; }
        }
        #endregion

        /// <summary>
        /// 获取视图的XAML节点
        /// </summary>
        /// <returns>XNode</returns>
        protected override XElement GetViewXamlNode()
        {
            // Builds the root element named after ViewType (for example "Timer") in the HMI
            // namespace, declaring that namespace under the fsSharps prefix and the WPF
            // presentation namespace as the default namespace.
            var hmiNamespace = XNamespace.Get("http://schemas.hmi-vendor.example/xaml/presentation");
            return new XElement(hmiNamespace + ViewType.Name, new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.hmi-vendor.example/xaml/presentation"), new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// Creates a new child instance through the CSLA data portal, passing componentId as the
        /// creation criteria.
        /// </summary>
        public static TimerInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<TimerInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign without running authorization
            // and rule checks; both children exist before the base creation logic runs.
            using (BypassPropertyChecks)
            {
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                TimerList = TimerListInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Each relation pairs a model position property with a WPF dependency property; the
            // base call afterwards adds the component's remaining pairs.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            // X and Y map to Canvas.Left and Canvas.Top and pass an extra true flag, unlike width
            // and height.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, System.Windows.Controls.Canvas.LeftProperty,true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Relations are matched by reference against the position property descriptors; the
            // value goes through ToString and double.Parse with the current culture, so 12.5
            // becomes "12.5" and then 12.5, a non-numeric value raises FormatException and null
            // fails on ToString.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                this.DisplaySettings.Position.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                this.DisplaySettings.Position.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                this.DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                this.DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }
            // Any relation not about position is handled by the base class.
            base.SetUIPropertyValue(relation, value);
        }

        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirrors SetUIPropertyValue, returning the position values as boxed doubles.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return this.DisplaySettings.Position.Width;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return this.DisplaySettings.Position.Height;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return this.DisplaySettings.Position.X;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return this.DisplaySettings.Position.Y;
            }
            return base.GetUIPropertyValue(relation);
        }

        protected override void UpdateDisplayNameCore()
        {
            // Example: with two entries the name becomes the component name, ": ", then the
            // resource text in brackets with 2 substituted for its placeholder.
            StringBuilder content = new StringBuilder();
            content.Append(ComponentNameWithId);
            // Without a list or collection only the component name is shown.
            if (TimerList != null && TimerList.Timers != null)
            {
                content.Append(": ");
                // The resource text is concatenated into the format string, so its placeholder
                // receives the entry count.
                content.AppendFormat("[" + StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerInfo.DisplayNameContent}") + "]", TimerList.Timers.Count);
            }
            DisplayName = content.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Base handling runs first; the name is refreshed only when the event's ChildObject is
            // the Timers collection instance itself, and events whose ChildObject is any other
            // object leave it unchanged.
            base.OnChildChanged(e);
            if (TimerList != null&&ReferenceEquals(e.ChildObject,TimerList.Timers))
            {
                UpdateDisplayName();
            }
        }
    

        #region 数据访问

        /// <summary>
        /// Routes through the data portal to the private Child_Fetch below.
        /// </summary>
        public static TimerInfo FetchAsChild(TimerInfoDto timerInfoDto)
        {
            return DataPortal.FetchChild<TimerInfo>(timerInfoDto);
        }

        /// <summary>
        /// Each child is replaced only when the DTO carries that part; a missing part leaves the
        /// property unassigned. The base fetch then loads the inherited fields from the same DTO.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(TimerInfoDto timerInfoDto)
        {
            if (timerInfoDto==null)
            {
                throw new ArgumentNullException("timerInfoDto");
            }
            using (BypassPropertyChecks)
            {
                if (timerInfoDto.DisplaySettings != null)
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(timerInfoDto.DisplaySettings,false);
                if (timerInfoDto.TimerList!=null)
                    TimerList = TimerListInfo.FetchAsChild(timerInfoDto.TimerList);
            }
            base.Child_Fetch(timerInfoDto);
        }

        /// <summary>
        /// Writes into the caller's DTO and returns that same instance, creating child DTOs only
        /// when absent and skipping children that are null; base.Save runs last for the inherited
        /// fields.
        /// </summary>
        public TimerInfoDto Save(TimerInfoDto timerInfoDto)
        {
            if (timerInfoDto==null)
            {
                throw new ArgumentNullException("timerInfoDto");
            }
            if (DisplaySettings!=null)
            {
                if (timerInfoDto.DisplaySettings==null)
                {
                    timerInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(timerInfoDto.DisplaySettings);
            }
            if (TimerList!=null)
            {
                if (timerInfoDto.TimerList == null)
                {
                    timerInfoDto.TimerList = new TimerListInfoDto();
                }
                TimerList.Save(timerInfoDto.TimerList);
            }
            base.Save(timerInfoDto);
            return timerInfoDto;
        }

        #endregion
    }
}
