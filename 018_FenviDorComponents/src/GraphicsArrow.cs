/*
 * CSLA child object for arrow settings: a use flag and an arrow style. It is created through the
 * data portal and copied to and from a GraphicsArrowDto field by field.
 */
using System;
using FenviDor.Model;
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
    /// <summary> 箭头属性。</summary>
    [Serializable]
    public class GraphicsArrow : XmlModelBase<GraphicsArrow>
    {
        #region UseArrow

        /// <summary>UseArrow。</summary>
        public static readonly PropertyInfo<bool> UseArrowProperty = RegisterProperty<bool>(c => c.UseArrow);

        /// <summary> UseArrow。</summary>
        public bool UseArrow
        {
            get { return GetProperty(UseArrowProperty); }
            set { SetProperty(UseArrowProperty, value); }
        }

        #endregion UseArrow

        #region ArrowStyle

        /// <summary>ArrowStyle。</summary>
        public static readonly PropertyInfo<ArrowStyleType> ArrowStyleProperty = RegisterProperty<ArrowStyleType>(c => c.ArrowStyle);

        /// <summary> ArrowStyle。</summary>
        public ArrowStyleType ArrowStyle
        {
            get { return GetProperty(ArrowStyleProperty); }
            set { SetProperty(ArrowStyleProperty, value); }
        }

        #endregion ArrowStyle

        #region DTO 交互

        /// <summary>
        /// Private, so instances come only from the two data-portal factories.
        /// </summary>
        private GraphicsArrow() { }

        /// <summary>
        /// This class sets no creation defaults, so a new arrow has UseArrow false and ArrowStyle
        /// at the enum's default value.
        /// </summary>
        public static GraphicsArrow CreateAsChild()
        {
            return DataPortal.CreateChild<GraphicsArrow>();
        }

        public static GraphicsArrow FetchAsChild(GraphicsArrowDto graphicsArrowDto)
        {
            return DataPortal.FetchChild<GraphicsArrow>(graphicsArrowDto);
        }

        /// <summary>
        /// Loads with checks bypassed after a null check. ArrowStyle is converted from its DTO form
        /// with FromDto, and Save reverses it with ToDto.
        /// </summary>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(GraphicsArrowDto graphicsArrowDto)
        {
            if (graphicsArrowDto == null) { throw new ArgumentNullException("graphicsArrowDto"); }

            using (BypassPropertyChecks)
            {
                UseArrow = graphicsArrowDto.UseArrow;
                ArrowStyle = graphicsArrowDto.ArrowStyle.FromDto();
            }
        }

        public void Save(GraphicsArrowDto graphicsArrowDto)
        {
            if (graphicsArrowDto == null) { throw new ArgumentNullException("graphicsArrowDto"); }

            graphicsArrowDto.UseArrow = UseArrow;
            graphicsArrowDto.ArrowStyle = ArrowStyle.ToDto();
        }

        #endregion DTO 交互
    }
}
