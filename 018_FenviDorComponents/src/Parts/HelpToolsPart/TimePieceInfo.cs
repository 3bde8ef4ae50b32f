/*
 * Models the timer graphic part as an editable component built from four children:
 * TimePieceNormalInfo with the timing settings, TimePieceFunctionInfo, the graph properties, and
 * display settings that also carry its position. The relations in AddUiPropertiesRelation map the
 * model's width, height, X and Y onto the TimePiece view's size and canvas left and top.
 * GetUIPropertyValue and SetUIPropertyValue read and write those values against
 * DisplaySettings.Position. UpdateDisplayNameCore renders a summary of the timing settings as the
 * display name, and OnChildChanged refreshes it when one of those settings changes. CreateAsChild,
 * FetchAsChild and Save move the four children to and from a TimePieceInfoDto, each ending in the
 * base class's own step.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Windows;
using Csla;
using Csla.Core;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 计时器数据域对象类。
    /// </summary>
    [Serializable]
    [ResourceKey("计时器")]
    public class TimePieceInfo
        : ComponentBase<TimePieceInfo>
    {
        public override GraphicType GraphicType
        {
            // Identifies this component as the timer graphic type.
            get { return GraphicTypes.TimePiece; }
        }

        /// <summary>
        /// TimePieceNormalInfo property.
        /// </summary>
        /// <remarks>
        /// 计时器定时设置
        /// </remarks>
        public static readonly PropertyInfo<TimePieceNormalInfo> TimePieceNormalInfoProperty  =
            RegisterProperty<TimePieceNormalInfo>(
                    c => c.TimePieceNormalInfo, 
                    RelationshipTypes.Child);

        /// <summary>
        /// 计时器定时设置。
        /// </summary>
        public TimePieceNormalInfo TimePieceNormalInfo
        {
            get { return GetProperty(TimePieceNormalInfoProperty); }
            // Replaced only in Child_Create and Child_Fetch; UpdateDisplayNameCore and
            // OnChildChanged read its Second, Minute, Hour, Day and StartupAddress.
            private set { SetProperty(TimePieceNormalInfoProperty, value); }
        }

        /// <summary>
        /// TimePieceFunctionInfo property.
        /// </summary>
        /// <remarks>
        /// 计时器通用设置
        /// </remarks>
        public static readonly PropertyInfo<TimePieceFunctionInfo> TimePieceFunctionInfoProperty =
            RegisterProperty<TimePieceFunctionInfo>(
                    c => c.TimePieceFunctionInfo, 
                    RelationshipTypes.Child);

        /// <summary>
        /// 计时器通用设置。
        /// </summary>
        public TimePieceFunctionInfo TimePieceFunctionInfo  
        {
            get { return GetProperty(TimePieceFunctionInfoProperty); }
            // Set only during create or fetch; like the other children it is copied into the
            // record by Save when present.
            private set { SetProperty(TimePieceFunctionInfoProperty, value); }
        }

        /// <summary>GraphProperty property.
        /// </summary>
        /// <remarks>
        /// 图形属性
        /// </remarks>
        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty = RegisterProperty
            <GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);

        /// <summary>
        /// 图形属性
        /// </summary>
        public GraphPropertyInfo GraphProperty
        {
            get { return GetProperty(GraphPropertyProperty); }
            // Set only during create or fetch; Save writes it into the record's GraphProperty
            // entry.
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        /// <summary>DisplaySettings property.
        /// </summary>
        /// <remarks>
        /// 显示设置
        /// </remarks>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
 
        /// <summary>
        /// 显示设置
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            // Also supplies Position and the four position values used by the UI property methods,
            // so most of this class depends on it being set.
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        public override IEditableGraphicsPosition Position
        {
            // Reads through DisplaySettings, so it needs that child to be set. Child_Create always
            // sets it, while Child_Fetch sets it only when the record has one.
            get { return DisplaySettings.Position; }
        }

        public override Type ViewType
        {
            // The WPF element type drawn for this component; GetViewXamlNode names its root
            // element after this type.
            get { return typeof(TimePiece); }
        }

        protected override System.Xml.Linq.XElement GetViewXamlNode()
        {
            // Builds an empty root element named after ViewType in the namespace given here. It
            // declares that namespace under the fsSharps prefix and the WPF presentation namespace
            // as the default.
            return
                new System.Xml.Linq.XElement(
                    System.Xml.Linq.XNamespace.Get("http://schemas.shapes.example/xaml/presentation") + ViewType.Name,
                    new System.Xml.Linq.XAttribute(System.Xml.Linq.XNamespace.Xmlns + "fsSharps",
                                                   "http://schemas.shapes.example/xaml/presentation"),
                    new System.Xml.Linq.XAttribute("xmlns",
                                                   "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// 创建一个类的子对象。
        /// </summary>
        /// <param name="componentId">组件Id，唯一标识符，基于文件类生成规则，当新建时参数为新id，编辑时为修改的旧id。</param>
        /// <returns>一个类的新子对象。</returns>
        public static TimePieceInfo CreateAsChild(int componentId)
        {
            // componentId is passed through the data portal as the creation argument.
            return DataPortal.CreateChild<TimePieceInfo>(componentId);
        }

        /// <summary>
        /// 创建对象时，实现这个方法对一些属性赋初始值。
        /// </summary>
        protected override void Child_Create()
        {
            // Children are assigned with checks bypassed; the display settings are created with
            // false, the same argument Child_Fetch passes when loading them.
            using (BypassPropertyChecks)
            {
                TimePieceNormalInfo = TimePieceNormalInfo.CreateAsChild();
                TimePieceFunctionInfo = TimePieceFunctionInfo.CreateAsChild();
                GraphProperty = GraphPropertyInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false );
            }
            // Base creation runs only after all four children exist.
            base.Child_Create();
        }

        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height map to the element's size, and X and Y to Canvas.Left and
            // Canvas.Top, which take effect only when the view sits inside a Canvas.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty,
                                                 System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty,
                                                 System.Windows.Controls.Canvas.TopProperty, true));
            // The base class's relations are added after these four.
            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                // The UI value is parsed from its string form using the current culture's number
                // format. For example, "120.5" becomes Width 120.5 in an invariant-style culture,
                // and a non-numeric string throws.
                DisplaySettings.Position.Width = Double.Parse(value.ToString());
            }
            else
            {
                if (relation.ModelProperty == GraphicsPosition.HeightProperty)
                {
                    DisplaySettings.Position.Height = Double.Parse(value.ToString());
                }
                else
                {
                    if (relation.ModelProperty == GraphicsPosition.XProperty)
                    {
                        DisplaySettings.Position.X = Double.Parse(value.ToString());
                    }
                    else
                    {
                        if (relation.ModelProperty == GraphicsPosition.YProperty)
                        {
                            DisplaySettings.Position.Y = Double.Parse(value.ToString());
                        }
                        else
                        {
                            // Relations other than the four position ones go to the base class.
                            base.SetUIPropertyValue(relation, value);
                        }
                    }
                }
            }
        }

        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                // Mirrors SetUIPropertyValue: the four position relations read
                // DisplaySettings.Position, and every other relation falls through to the base
                // call at the end.
                return DisplaySettings.Position.Width;
            }
            else
            {
                if (relation.ModelProperty == GraphicsPosition.HeightProperty)
                {
                    return DisplaySettings.Position.Height;
                }
                else
                {
                    if (relation.ModelProperty == GraphicsPosition.XProperty)
                    {
                        return DisplaySettings.Position.X;
                    }
                    else
                    {
                        if (relation.ModelProperty == GraphicsPosition.YProperty)
                        {
                            return DisplaySettings.Position.Y;
                        }
                    }
                }
            }

            return base.GetUIPropertyValue(relation);
        }

        protected override void UpdateDisplayNameCore()
        {
            // Builds "name: [Second:…,Minute:…,Hour:…,Day:…,StartStop:…]" in that order. Minute,
            // Hour and Day appear only when their Use flags are on, and the labels come from
            // resources.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(ComponentNameWithId);
            stringBuilder.Append(": [");
            if (TimePieceNormalInfo != null)
            {
                // Each entry ends in a comma so the next can follow directly; the final trailing
                // comma is trimmed below.
                stringBuilder.AppendFormat(
                    StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceInfo.DisplayName.Second}")+":{0},", 
                    TimePieceNormalInfo.Second.ToString());
                if (TimePieceNormalInfo.UseMinute)
                {
                    stringBuilder.AppendFormat(
                                   StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceInfo.DisplayName.Minute}")+":{0},",
                                   TimePieceNormalInfo.Minute.ToString());
                }
                if (TimePieceNormalInfo.UseHour)
                {
                    stringBuilder.AppendFormat(
                                   StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceInfo.DisplayName.Hour}")+":{0},",
                                   TimePieceNormalInfo.Hour.ToString());
                }
                if (TimePieceNormalInfo.UseDay)
                {
                    stringBuilder.AppendFormat(
                                   StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceInfo.DisplayName.Day}")+":{0},",
                                   TimePieceNormalInfo.Day.ToString());
                }
            // The start/stop entry is added whenever TimePieceNormalInfo exists, regardless of the
            // Use flags, so it is always the last entry.
            stringBuilder.AppendFormat(
                    StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceInfo.DisplayName.StartStop}")+":{0},",
                    TimePieceNormalInfo.StartupAddress.Abbreviation);

            }
            // With timing settings present, the text always ends in a comma here and loses it.
            // With none, it ends in "[" and the result is "name: []".
            if (stringBuilder[stringBuilder.Length - 1] == ',')
            {
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
            }
            stringBuilder.Append("]");
            DisplayName = stringBuilder.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Base handling runs first; the display name is then refreshed only for changes that
            // can alter its text.
            base.OnChildChanged(e);
            // Matches either the changed child object (a time value, its Variable, or the start
            // address) or a changed property name among the timing properties and Use flags. Names
            // are compared as strings, so a same-named property change reported by any child also
            // triggers a refresh.
            if ((TimePieceNormalInfo != null) &&
                (
                 e.ChildObject == TimePieceNormalInfo.Second.Variable ||
                 e.ChildObject == TimePieceNormalInfo.Minute.Variable ||
                 e.ChildObject == TimePieceNormalInfo.Hour.Variable ||
                 e.ChildObject == TimePieceNormalInfo.Day.Variable ||
                 //秒分时日
                 e.ChildObject == TimePieceNormalInfo.Second ||
                 e.ChildObject == TimePieceNormalInfo.Minute ||
                 e.ChildObject == TimePieceNormalInfo.Hour ||
                 e.ChildObject == TimePieceNormalInfo.Day ||
                 //变量地址
                 e.ChildObject == TimePieceNormalInfo.StartupAddress ||
                 (e.PropertyChangedArgs != null &&
                 (e.PropertyChangedArgs.PropertyName == TimePieceNormalInfo.StartupAddressProperty.Name ||
                  e.PropertyChangedArgs.PropertyName == TimePieceNormalInfo.SecondProperty.Name ||
                  e.PropertyChangedArgs.PropertyName == TimePieceNormalInfo.MinuteProperty.Name ||
                  e.PropertyChangedArgs.PropertyName == TimePieceNormalInfo.HourProperty.Name ||
                  e.PropertyChangedArgs.PropertyName == TimePieceNormalInfo.DayProperty.Name ||
                  e.PropertyChangedArgs.PropertyName == TimePieceNormalInfo.UseMinuteProperty.Name ||
                  e.PropertyChangedArgs.PropertyName == TimePieceNormalInfo.UseHourProperty.Name||
                  e.PropertyChangedArgs.PropertyName == TimePieceNormalInfo.UseDayProperty.Name)
                 )
                )
               )
            {
                UpdateDisplayName();
            }
        }

        #region 数据访问

        /// <summary>
        /// 从计时器Dto填充计时器数据域对象类。
        /// </summary>
        /// <param name="timePieceInfoDto">计时器Dto。</param>
        /// <returns>计时器数据域对象类。</returns>
        public static TimePieceInfo FetchAsChild(TimePieceInfoDto timePieceInfoDto)
        {
            return DataPortal.FetchChild<TimePieceInfo>(timePieceInfoDto);
        }

        /// <summary>
        /// Fetch实现方法。
        /// </summary>
        /// <param name="timePieceInfoDto">TimePieceInfo's Dto.</param>
        [Obfuscation]
        private void Child_Fetch(TimePieceInfoDto timePieceInfoDto)
        {
            // A null record is rejected before any child is loaded.
            if (timePieceInfoDto == null)
            {
                throw new ArgumentNullException("timePieceInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // A child missing from the record leaves its property unassigned, unlike
                // Child_Create, which always builds all four. Position and the UI property methods
                // then fail if DisplaySettings was absent.
                if (timePieceInfoDto.TimePieceNormalInfo != null)
                {
                    TimePieceNormalInfo = TimePieceNormalInfo.FetchAsChild(timePieceInfoDto.TimePieceNormalInfo);
                }

                if (timePieceInfoDto.TimePieceFunctionInfo != null)
                {
                    TimePieceFunctionInfo = TimePieceFunctionInfo.FetchAsChild(timePieceInfoDto.TimePieceFunctionInfo);
                }
                if (timePieceInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(timePieceInfoDto.GraphProperty);
                }
                if (timePieceInfoDto.DisplaySettings != null)
                {
                    // Loaded with false, the same argument Child_Create uses.
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(timePieceInfoDto.DisplaySettings, false); 
                }

            }
            // The base fetch runs only after the children are loaded.
            base.Child_Fetch(timePieceInfoDto);
        }

        /// <summary>
        /// 从计时器数据域对象类生成计时器Dto。
        /// </summary>
        /// <param name="timePieceInfoDto">计时器Dto。</param>
        /// <returns>计时器Dto。</returns>
        public TimePieceInfoDto Save(TimePieceInfoDto timePieceInfoDto)
        {
            if (timePieceInfoDto == null)
            {
                throw new ArgumentNullException("timePieceInfoDto");
            }

            // Each present child writes into the record's existing child DTO, or into a new one
            // when the record lacks it; absent children leave the record's entry as it was.
            if (TimePieceNormalInfo != null)
            {
                if (timePieceInfoDto.TimePieceNormalInfo == null)
                {
                    timePieceInfoDto.TimePieceNormalInfo = new TimePieceNormalInfoDto();
                }

                TimePieceNormalInfo.Save(timePieceInfoDto.TimePieceNormalInfo);
            }

            if (TimePieceFunctionInfo != null)
            {
                if (timePieceInfoDto.TimePieceFunctionInfo == null)
                {
                    timePieceInfoDto.TimePieceFunctionInfo = new TimePieceFunctionInfoDto();
                }

                TimePieceFunctionInfo.Save(timePieceInfoDto.TimePieceFunctionInfo);
            }

            if (GraphProperty != null)
            {
                if (timePieceInfoDto.GraphProperty == null)
                {
                    timePieceInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }

                GraphProperty.Save(timePieceInfoDto.GraphProperty);
            }
            if (DisplaySettings != null)
            {
                if (timePieceInfoDto.DisplaySettings == null)
                {
                    timePieceInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(timePieceInfoDto.DisplaySettings);
            }

            // The base class writes its own part after the children.
            base.Save(timePieceInfoDto);

            // Returns the same instance that was passed in, already filled, so callers may use
            // either reference.
            return timePieceInfoDto;
        }
        #endregion
    }
}
