/*
 * Graphic container for a component that keeps its size in a child GraphicsPosition object and
 * shows it in a WPF Canvas. UI property relations link the position's Width and Height to the
 * Canvas's FrameworkElement Width and Height. The getter and setter overrides handle those two
 * relations and pass every other relation to the base container. Creation makes an empty position,
 * fetching copies it from a ComponentGraphicsInfoDto, and Save writes it back into one, each
 * followed by the base class handling the shared container data.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Csla;
using Csla.Rules;
using ICSharpCode.Core;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Model;

namespace FenviDor.ComponentLibrary
{
    [Serializable]
    public class ComponentGraphicInfo : GraphicContainerBase<ComponentGraphicInfo>
    {
        /// <summary>
        /// Gets the type of the graphic.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.ComponentGraphic; }
        }


        /// <summary>
        /// Gets the value of the <see cref="GraphicsPositionProperty" /> property.
        /// </summary>    
        public static readonly PropertyInfo<GraphicsPosition> GraphicsPositionProperty = RegisterProperty<GraphicsPosition>(c => c.GraphicsPosition, RelationshipTypes.Child);
        /// <summary>
        /// Set only inside this class, during create or fetch. The registered property is marked as
        /// a child relationship.
        /// </summary>
        public GraphicsPosition GraphicsPosition
        {
            get { return GetProperty(GraphicsPositionProperty); }
            private set { SetProperty(GraphicsPositionProperty, value); }
        }

        /// <summary>
        /// Gets the position of the graphic.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return GraphicsPosition; }
        }

        /// <summary>
        /// Gets the type of the view.
        /// </summary>
        public override Type ViewType
        {
            get { return typeof(Canvas); }
        }

        #region Data Access

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // A new graphic starts with a fresh position object, so Position is not null after
                // creation. Property checks are bypassed while it is assigned.
                GraphicsPosition = GraphicsPosition.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Adds the ui properties relation.
        /// </summary>
        /// <param name="relations">The relations.</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // This class adds its own Width and Height links before the base class adds its
            // relations.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Sets UI property value.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="value">The value.</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Width and Height are written straight to the position. The incoming value is
            // converted through its text, so 120 becomes "120" and then 120.0, and text that is
            // not a number in the current culture throws FormatException. Any other relation falls
            // through to the base class.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                GraphicsPosition.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                GraphicsPosition.Height = double.Parse(value.ToString());
                return;
            }
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Gets the UI property value.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <returns></returns>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirrors SetUIPropertyValue: Width and Height are read from the position, and
            // everything else comes from the base class.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return GraphicsPosition.Width;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return GraphicsPosition.Height;
            }
            return base.GetUIPropertyValue(relation);
        }

        public static ComponentGraphicInfo FetchAsChild(ComponentGraphicsInfoDto componentGraphicsInfoDto)
        {
            return DataPortal.FetchChild<ComponentGraphicInfo>(componentGraphicsInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(ComponentGraphicsInfoDto componentGraphicsInfoDto)
        {
            // A null DTO throws before any state is changed.
            if (componentGraphicsInfoDto == null)
                throw new ArgumentNullException("componentGraphicsInfoDto");

            using (BypassPropertyChecks)
            {
                // When the DTO holds no position, none is loaded here and GraphicsPosition stays
                // unset, since fetching does not run Child_Create.
                if (componentGraphicsInfoDto.GraphicsPosition != null)
                {
                    GraphicsPosition = GraphicsPosition.FetchAsChild(componentGraphicsInfoDto.GraphicsPosition);
                }
            }
            base.Child_Fetch(componentGraphicsInfoDto);
        }

        public void Save(ComponentGraphicsInfoDto componentGraphicsInfoDto)
        {
            if (componentGraphicsInfoDto == null)
                throw new ArgumentNullException("componentGraphicsInfoDto");

            if (GraphicsPosition != null)
            {

                // The DTO's position slot is created on demand and then filled by the position
                // itself. When this graphic has no position, the DTO's slot is left as it was.
                if (componentGraphicsInfoDto.GraphicsPosition == null)
                    componentGraphicsInfoDto.GraphicsPosition = new GraphicsPositionDto();
                //Save member fields
                GraphicsPosition.Save(componentGraphicsInfoDto.GraphicsPosition);
            }
            base.Save(componentGraphicsInfoDto);
        }
        #endregion
    }
}
