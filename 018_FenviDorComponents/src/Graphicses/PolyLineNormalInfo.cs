/*
 * Holds the visual settings of a polyline as four child objects of a CSLA business object: border
 * dash style, arrow, rotation and position. New instances come from CreateAsChild, which builds
 * every child with defaults and turns on the border line. FetchAsChild rebuilds the children from
 * a PolyLineNormalInfoDto, and Save writes them back into a DTO. Each child is created, fetched
 * and saved through its own matching methods, so this class only routes each DTO part to the right
 * child type.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.Model;
namespace FenviDor.Components.Graphicses {
    /// <summary>
    ///   PolyLine对象的可视化信息
    /// </summary>
    [Serializable]
    public class PolyLineNormalInfo : XmlModelBase<PolyLineNormalInfo> {
        /// <summary>
        ///   边框线
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashStyle> BorderStyleProperty = RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);
        /// <summary>
        ///   边框线
        /// </summary>
        public GraphicsDashStyle BorderStyle {
            get { return GetProperty(BorderStyleProperty); }
            // The setter is private, so only Child_Create and Child_Fetch replace the child;
            // callers change settings through the child object itself.
            private set { SetProperty(BorderStyleProperty, value); }
        }

        /// <summary>
        /// 箭头
        /// </summary>
        public static readonly PropertyInfo<GraphicsArrow> GraphicsArroweProperty = RegisterProperty<GraphicsArrow>(c => c.GraphicsArrow, RelationshipTypes.Child);
        /// <summary>
        /// 箭头
        /// </summary>
        public GraphicsArrow GraphicsArrow {
            get { return GetProperty(GraphicsArroweProperty); }
            private set { SetProperty(GraphicsArroweProperty, value); }
        }

        /// <summary>
        /// 旋转
        /// </summary>
        public static readonly PropertyInfo<GraphicsRotate> RotateProperty = RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);
        /// <summary>
        /// 旋转
        /// </summary>
        public GraphicsRotate Rotate {
            get { return GetProperty(RotateProperty); }
            private set { SetProperty(RotateProperty, value); }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);
        /// <summary>
        /// 位置
        /// </summary>
        public GraphicsPosition Position {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        #region Constructors

        private PolyLineNormalInfo() {//Use factory methods and do not use direct creation.
        }

        #endregion

        #region Factory Methods

        /// <summary>
        ///   Factory method. Creates a new <see cref="PolyLineNormalInfo" /> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="PolyLineNormalInfo" />.</returns>
        public static PolyLineNormalInfo CreateAsChild() {
            // DataPortal.CreateChild builds the object through the private constructor and then
            // calls Child_Create, marking it as a new child object.
            return DataPortal.CreateChild<PolyLineNormalInfo>();
        }

        protected override void Child_Create() {
            // BypassPropertyChecks lets the private setters assign values without running property
            // rules or authorization on each assignment.
            using (BypassPropertyChecks) {
                BorderStyle = GraphicsDashStyle.CreateAsChild();
                Position = GraphicsPosition.CreateAsChild();
                Rotate = GraphicsRotate.CreateAsChild();
                GraphicsArrow = GraphicsArrow.CreateAsChild();
                // This must come after BorderStyle is created above; new polylines draw their
                // border line by default.
                BorderStyle.IsLineUsed = true;//默认情况下,边框线用来画图像.
            }
            // The base creation step runs only after all four children exist.
            base.Child_Create();
        }

        public static PolyLineNormalInfo FetchAsChild(PolyLineNormalInfoDto polyLineNormalInfoDto) {
            // DataPortal.FetchChild passes the DTO on to Child_Fetch below.
            return DataPortal.FetchChild<PolyLineNormalInfo>(polyLineNormalInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(PolyLineNormalInfoDto polyLineNormalInfoDto) {
            if (polyLineNormalInfoDto == null)
                throw new ArgumentNullException("polyLineNormalInfoDto");
            using (BypassPropertyChecks) {
                // Each part is read only when the DTO holds it. A missing part leaves that
                // property unset, because fetching does not run Child_Create.
                if (polyLineNormalInfoDto.BorderStyle != null) {
                    BorderStyle = GraphicsDashStyle.FetchAsChild(polyLineNormalInfoDto.BorderStyle);
                }
                if (polyLineNormalInfoDto.GraphicsArrow != null) {
                    GraphicsArrow = GraphicsArrow.FetchAsChild(polyLineNormalInfoDto.GraphicsArrow);
                }
                if (polyLineNormalInfoDto.Rotate != null) {
                    Rotate = GraphicsRotate.FetchAsChild(polyLineNormalInfoDto.Rotate);
                }
                if (polyLineNormalInfoDto.Position != null) {
                    Position = GraphicsPosition.FetchAsChild(polyLineNormalInfoDto.Position);
                }
            }
        }

        #endregion
        /// <summary>
        /// Copies every child into the given DTO. A DTO part is created when it is absent;
        /// otherwise the existing part is overwritten in place.
        /// </summary>
        public void Save(PolyLineNormalInfoDto polyLineNormalInfoDto) {
            if (polyLineNormalInfoDto == null)
                throw new ArgumentNullException("polyLineNormalInfoDto");
            // A null child is skipped, such as one left unset by a fetch from a DTO without that
            // part. The DTO then keeps whatever it already held there, so a fetch-then-save round
            // trip leaves such parts unchanged.
            if (BorderStyle != null) {
                if (polyLineNormalInfoDto.BorderStyle == null)
                    polyLineNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                BorderStyle.Save(polyLineNormalInfoDto.BorderStyle);
            }

            if (GraphicsArrow != null) {
                if (polyLineNormalInfoDto.GraphicsArrow == null)
                    polyLineNormalInfoDto.GraphicsArrow = new GraphicsArrowDto();
                GraphicsArrow.Save(polyLineNormalInfoDto.GraphicsArrow);
            }

            if (Rotate != null) {
                if (polyLineNormalInfoDto.Rotate == null)
                    polyLineNormalInfoDto.Rotate = new GraphicsRotateDto();
                Rotate.Save(polyLineNormalInfoDto.Rotate);
            }
            if (Position != null) {
                if (polyLineNormalInfoDto.Position == null)
                    polyLineNormalInfoDto.Position = new GraphicsPositionDto();
                Position.Save(polyLineNormalInfoDto.Position);
            }
        }
    }
}
