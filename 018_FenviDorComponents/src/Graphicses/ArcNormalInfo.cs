/*
 * Holds the normal-state settings of an arc as four child objects: a dash style, an angle, a
 * rotation and a position, each registered as a CSLA child property. New instances come from
 * CreateAsChild, which builds all four parts and switches the border line on. Stored instances
 * come from FetchAsChild, which rebuilds only the parts present in the DTO. Save writes back the
 * other way, filling the DTO part by part. Fetch and Save mirror each other, so a part added to
 * one must be added to the other.
 */
namespace FenviDor.Components.Graphicses
{
    using System;
    using System.Reflection;
    using Csla;
    using FenviDor.GraphicsDesign;
    using FenviDor.Model;

    [Serializable]
    public class ArcNormalInfo : XmlModelBase<ArcNormalInfo>
    {
        #region Properties

        #region BorderStyle
        /// <summary>
        /// Registered as a child relationship, making the dash-style object part of this object's
        /// state rather than a plain value. The other three properties are registered the same way.
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashStyle> BorderStyleProperty = RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);

        public GraphicsDashStyle BorderStyle
        {
            get { return GetProperty(BorderStyleProperty); }
            private set { SetProperty(BorderStyleProperty, value); }
        }
        #endregion

        #region Angle
        public static readonly PropertyInfo<GraphicsAngle> AngleProperty = RegisterProperty<GraphicsAngle>(c => c.Angle, RelationshipTypes.Child);

        public GraphicsAngle Angle
        {
            get { return GetProperty(AngleProperty); }
            private set { SetProperty(AngleProperty, value); }
        }
        #endregion

        #region Rotate
        public static readonly PropertyInfo<GraphicsRotate> RotateProperty = RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);

        public GraphicsRotate Rotate
        {
            get { return GetProperty(RotateProperty); }
            private set { SetProperty(RotateProperty, value); }
        }
        #endregion

        #region Position
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }
        #endregion

        #endregion

        #region 构造函数

        /// <summary>
        /// Private, so instances are made only through the data portal factories below.
        /// </summary>
        private ArcNormalInfo()
        {
        }

        #endregion

        #region Child_Create

        public static ArcNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ArcNormalInfo>();
        }

        protected override void Child_Create()
        {
            // Property checks are bypassed while the defaults are assigned, so no rules run on a
            // half-built object.
            using (BypassPropertyChecks)
            {
                BorderStyle = GraphicsDashStyle.CreateAsChild();
                Position = GraphicsPosition.CreateAsChild();
                Rotate = GraphicsRotate.CreateAsChild();
                Angle = GraphicsAngle.CreateAsChild();

                // Set after the dash style exists, so every new arc starts with IsLineUsed true.
                BorderStyle.IsLineUsed = true;
            }

            // The base call comes last, once all four children and the line flag are in place.
            base.Child_Create();
        }

        #endregion

        #region Child_Fetch

        public static ArcNormalInfo FetchAsChild(ArcNormalInfoDto arcNormalInfoDto)
        {
            return DataPortal.FetchChild<ArcNormalInfo>(arcNormalInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(ArcNormalInfoDto arcNormalInfoDto)
        {
            if (arcNormalInfoDto == null)
            {
                throw new ArgumentNullException("arcNormalInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // A part missing from the DTO is skipped rather than created, so it stays null on
                // the fetched object. Save skips null parts too, so such a DTO round-trips without
                // gaining that part.
                if (arcNormalInfoDto.BorderStyle != null)
                {
                    BorderStyle = GraphicsDashStyle.FetchAsChild(arcNormalInfoDto.BorderStyle);
                }

                if (arcNormalInfoDto.Angle != null)
                {
                    Angle = GraphicsAngle.FetchAsChild(arcNormalInfoDto.Angle);
                }

                if (arcNormalInfoDto.Rotate != null)
                {
                    Rotate = GraphicsRotate.FetchAsChild(arcNormalInfoDto.Rotate);
                }

                if (arcNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(arcNormalInfoDto.Position);
                }
            }
        }

        #endregion

        #region Save

        public void Save(ArcNormalInfoDto arcNormalInfoDto)
        {
            if (arcNormalInfoDto == null)
            {
                throw new ArgumentNullException("arcNormalInfoDto");
            }

            // Each part is written into the DTO's existing sub-object when there is one, and a new
            // sub-object is made only when the DTO lacks it. A null part leaves the DTO's value
            // untouched.
            if (BorderStyle != null)
            {
                if (arcNormalInfoDto.BorderStyle == null)
                {
                    arcNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(arcNormalInfoDto.BorderStyle);
            }

            if (Angle != null)
            {
                if (arcNormalInfoDto.Angle == null)
                {
                    arcNormalInfoDto.Angle = new GraphicsAngleDto();
                }
                Angle.Save(arcNormalInfoDto.Angle);
            }

            if (Rotate != null)
            {
                if (arcNormalInfoDto.Rotate == null)
                {
                    arcNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(arcNormalInfoDto.Rotate);
            }

            if (Position != null)
            {
                if (arcNormalInfoDto.Position == null)
                {
                    arcNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(arcNormalInfoDto.Position);
            }
        }

        #endregion
    }
}
