/*
 * Models a data transmission component on the graphics designer: it names its graphic type and WPF
 * view, keeps display settings that carry the component's position, and owns the list of
 * transmissions. Designer UI properties for width, height, left and top map to that position, and
 * all other relations are left to the base class. The display name shows the component name and,
 * when the list exists, the number of transmissions. It is rebuilt whenever that collection
 * reports a change. Child_Create, Child_Fetch and Save each handle the two children before the
 * base class handles its own part.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.DataTransmissionPart {
    [Serializable]
    [ResourceKey("数据传输")]
    public class DataTransmissionInfo : ComponentBase<DataTransmissionInfo>, IUpdatableComponent {
        public override GraphicType GraphicType {
            get { return GraphicTypes.DataTransmission; }
        }

        public override Type ViewType {
            get { return typeof(DataTransmission); }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
                RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        public DisplaySettingsWithConditionModelInfo DisplaySettings {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// Reads through DisplaySettings, so it needs that child set; Child_Create always sets it,
        /// while Child_Fetch sets it only when the DTO carries it.
        /// </summary>
        public override IEditableGraphicsPosition Position {
            get { return DisplaySettings.Position; }
        }

        public static readonly PropertyInfo<DataTransmissionListInfo> DataTransmissionListInfoProperty =
                RegisterProperty<DataTransmissionListInfo>(c => c.DataTransmissionListInfo, RelationshipTypes.Child);

        public DataTransmissionListInfo DataTransmissionListInfo {
            get { return GetProperty(DataTransmissionListInfoProperty); }
            private set { SetProperty(DataTransmissionListInfoProperty, value); }
        }

        /// <summary>
        /// The root element is named after ViewType.Name in the component namespace, which is also
        /// declared under the fsSharps prefix. The default namespace is the WPF presentation one,
        /// and renaming the view class changes this element.
        /// </summary>
        protected override XElement GetViewXamlNode() {
            return new XElement(
                        XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                        new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                        new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    );
        }

        public static DataTransmissionInfo CreateAsChild(int componentId) {
            return DataPortal.CreateChild<DataTransmissionInfo>(componentId);
        }

        protected override void Child_Create() {
            using (BypassPropertyChecks) {
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                DataTransmissionListInfo = DataTransmissionListInfo.CreateAsChild();
            }

            base.Child_Create();
        }

        /// <summary>
        /// Width and height bind to the element's own size, and X and Y to its attached Canvas.Left
        /// and Canvas.Top; the two overrides below handle these four relations themselves.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations) {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Each value goes through ToString and Double.Parse, so it must be non-null and its text
        /// must parse under the current culture: a boxed 120.5 becomes 120.5, while non-numeric
        /// text throws FormatException.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value) {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty) {
                DisplaySettings.Position.Width = Double.Parse(value.ToString());
            } else if (relation.ModelProperty == GraphicsPosition.HeightProperty) {
                DisplaySettings.Position.Height = Double.Parse(value.ToString());
            } else if (relation.ModelProperty == GraphicsPosition.XProperty) {
                DisplaySettings.Position.X = Double.Parse(value.ToString());
            } else if (relation.ModelProperty == GraphicsPosition.YProperty) {
                DisplaySettings.Position.Y = Double.Parse(value.ToString());
            } else {
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// Returns the position values as boxed doubles; any relation other than the four mapped
        /// ones is answered by the base class.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation) {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty) {
                return DisplaySettings.Position.Width;
            }

            if (relation.ModelProperty == GraphicsPosition.HeightProperty) {
                return DisplaySettings.Position.Height;
            }

            if (relation.ModelProperty == GraphicsPosition.XProperty) {
                return DisplaySettings.Position.X;
            }

            if (relation.ModelProperty == GraphicsPosition.YProperty) {
                return DisplaySettings.Position.Y;
            }

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Builds the name from ComponentNameWithId and adds the count only when both the list and
        /// its DataTransmission collection exist.
        /// </summary>
        protected override void UpdateDisplayNameCore() {
            var sb = new System.Text.StringBuilder();

            sb.Append(ComponentNameWithId);

            if (DataTransmissionListInfo != null && DataTransmissionListInfo.DataTransmission != null) {
                sb.Append(": ");
                // The localized resource text serves as the format string and the count fills
                // placeholder {0}. With a resource text of "{0} items" and three entries, the
                // result is "Name: [3 items]".
                sb.AppendFormat("[" + StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionInfo.DisplayNameContent}") + "]", DataTransmissionListInfo.DataTransmission.Count);
            }

            DisplayName = sb.ToString();
        }

        /// <summary>
        /// The base handler runs first; the name is rebuilt only when the changed child is the
        /// DataTransmission collection itself, compared by reference.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e) {
            base.OnChildChanged(e);

            if (DataTransmissionListInfo != null && e.ChildObject == DataTransmissionListInfo.DataTransmission) {
                UpdateDisplayName();
            }
        }

        public static DataTransmissionInfo FetchAsChild(DataTransmissionInfoDto dataTransmissionInfoDto) {
            return DataPortal.FetchChild<DataTransmissionInfo>(dataTransmissionInfoDto);
        }

        /// <summary>
        /// Invoked by the data portal from FetchAsChild, matched by its parameter type; the
        /// children are loaded first, then the base class reads its share of the same DTO.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(DataTransmissionInfoDto dataTransmissionInfoDto) {
            if (dataTransmissionInfoDto == null) {
                throw new ArgumentNullException("dataTransmissionInfoDto");
            }

            using (BypassPropertyChecks) {
                // No default is created on this path, so a missing section leaves the property
                // null.
                if (dataTransmissionInfoDto.DisplaySettings != null) {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(dataTransmissionInfoDto.DisplaySettings, false);
                }

                if (dataTransmissionInfoDto.DataTransmissionListInfo != null) {
                    DataTransmissionListInfo = DataTransmissionListInfo.FetchAsChild(dataTransmissionInfoDto.DataTransmissionListInfo);
                }
            }

            base.Child_Fetch(dataTransmissionInfoDto);
        }

        /// <summary>
        /// Writes into the given DTO, creating nested DTOs only where they are missing, then lets
        /// the base class add its own fields; the same instance is returned for chaining.
        /// </summary>
        public DataTransmissionInfoDto Save(DataTransmissionInfoDto dataTransmissionInfoDto) {
            if (dataTransmissionInfoDto == null) {
                throw new ArgumentNullException("dataTransmissionInfoDto");
            }

            if (DisplaySettings != null) {
                if (dataTransmissionInfoDto.DisplaySettings == null) {
                    dataTransmissionInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(dataTransmissionInfoDto.DisplaySettings);
            }

            if (DataTransmissionListInfo != null) {
                if (dataTransmissionInfoDto.DataTransmissionListInfo == null) {
                    dataTransmissionInfoDto.DataTransmissionListInfo = new DataTransmissionListInfoDto();
                }

                DataTransmissionListInfo.Save(dataTransmissionInfoDto.DataTransmissionListInfo);
            }

            base.Save(dataTransmissionInfoDto);

            return dataTransmissionInfoDto;
        }
    }
}
