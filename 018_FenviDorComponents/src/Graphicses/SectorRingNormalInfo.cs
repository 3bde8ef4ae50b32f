/*
 * Holds the stored settings of a sector ring as a CSLA child object. It has child records for
 * border, angle, position, rotation, fill and shadow, plus an integer ring width. Instances come
 * from CreateAsChild, which builds defaults, or from FetchAsChild, which copies from a DTO. Save
 * writes the state back into a DTO. Creation, fetch and deserialization all end in Init, which
 * subscribes to the border and fill records. A change on the border with its line off then turns
 * fill on, and a change on the fill with fill off turns the line on. A Position width change is
 * clamped to at least 5.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Model;
using FenviDor.GraphicsDesign;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     扇形环
    /// </summary>
    [Serializable]
    public class SectorRingNormalInfo : XmlModelBase<SectorRingNormalInfo>
    {
        #region BorderStyle: 边框样式

        /// <summary>
        /// It is registered as a child relationship and has a private setter, so only creation and
        /// fetch assign the record.
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashStyle> BorderStyleProperty =
            RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);

        /// <summary>
        /// 边框样式
        /// </summary>
        public GraphicsDashStyle BorderStyle
        {
            get { return GetProperty(BorderStyleProperty); }
            private set { SetProperty(BorderStyleProperty, value); }
        }

        #endregion

        #region Angle: 角度

        /// <summary>
        /// Unlike the other records, Angle has a public setter, so other code can replace the whole
        /// angle record.
        /// </summary>
        public static readonly PropertyInfo<GraphicsAngle> AngleProperty =
            RegisterProperty<GraphicsAngle>(c => c.Angle, RelationshipTypes.Child);

        /// <summary>
        /// 角度
        /// </summary>
        public GraphicsAngle Angle
        {
            get { return GetProperty(AngleProperty); }
            set { SetProperty(AngleProperty, value); }
        }

        #endregion

        #region ScaleProperty: 环宽

        /// <summary>
        /// The ring width is a plain int, not a child record. Child_Create sets it to 50, and fetch
        /// copies it from the DTO.
        /// </summary>
        public static readonly PropertyInfo<int> ScaleProperty = RegisterProperty<int>(c => c.Scale);

        /// <summary>
        /// 环宽
        /// </summary>
        public int Scale
        {
            get { return GetProperty(ScaleProperty); }
            set { SetProperty(ScaleProperty, value); }
        }

        #endregion

        #region Position: 位置

        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        /// <summary>
        ///     位置
        /// </summary>
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        #endregion

        #region Rotate: 旋转

        /// <summary>
        /// 旋转 
        /// </summary>
        public static readonly PropertyInfo<GraphicsRotate> RotateProperty = RegisterProperty<GraphicsRotate>(
            c => c.Rotate,
            RelationshipTypes.Child);

        /// <summary>
        /// 旋转 
        /// </summary>
        public GraphicsRotate Rotate
        {
            get { return GetProperty(RotateProperty); }
            private set { SetProperty(RotateProperty, value); }
        } 

        #endregion

        #region Fill: 填充

        public static readonly PropertyInfo<GraphicsFill> FillProperty = RegisterProperty<GraphicsFill>(
            c => c.Fill, RelationshipTypes.Child);

        /// <summary>
        /// 填充
        /// </summary>
        public GraphicsFill Fill
        {
            get { return GetProperty(FillProperty); }
            private set { SetProperty(FillProperty, value); }
        }

        #endregion

        #region Shadow: 阴影

        /// <summary>
        ///     阴影
        /// </summary>
        public static readonly PropertyInfo<GraphicsShadow> ShadowProperty = RegisterProperty<GraphicsShadow>(
            c => c.Shadow);

        /// <summary>
        ///     阴影
        /// </summary>
        public GraphicsShadow Shadow
        {
            get { return GetProperty(ShadowProperty); }
            private set { SetProperty(ShadowProperty, value); }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The constructor is private so that instances come only through the DataPortal factory
        /// methods, which then run Child_Create or Child_Fetch.
        /// </summary>
        private SectorRingNormalInfo()
        {
        }

        /// <summary>
        /// 创建标准的标准扇形环
        /// </summary>
        /// <returns></returns>
        public static SectorRingNormalInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the object and runs Child_Create on it.
            return DataPortal.CreateChild<SectorRingNormalInfo>();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// CSLA calls this when a child reports a change. Only a Width change on the Position
        /// record is handled here, and Position is matched by reference.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (e.ChildObject == Position && e.PropertyChangedArgs.PropertyName == GraphicsPosition.WidthProperty.Name)
            {
                // NaN is tested first because Math.Max(5.0, NaN) returns NaN, so the clamp alone
                // would leave it. For example, 3.2 becomes 5.0 while 12 stays 12. The assignment
                // re-enters this method with a value that is already at least 5.
                if (double.IsNaN(Position.Width))
                {
                    Position.Width = 5.0;
                }
                else
                {
                    Position.Width = Math.Max(5.0, Position.Width);
                }
            }
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign values without running the
            // rules, so the rules never see a half-built object.
            using (BypassPropertyChecks)
            {
                BorderStyle = GraphicsDashStyle.CreateAsChild();
                Angle = GraphicsAngle.CreateAsChild();
                Scale = 50;
                Position = GraphicsPosition.CreateAsChild();
                Rotate = GraphicsRotate.CreateAsChild();
                Fill = GraphicsFill.CreateAsChild();
                Shadow = GraphicsShadow.CreateAsChild();

                // New rings start with the border line on, while fill keeps whatever default
                // GraphicsFill.CreateAsChild gives.
                BorderStyle.IsLineUsed = true;

                // Init must come after BorderStyle and Fill are assigned, because it subscribes to
                // both records.
                Init();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this after the properties are loaded, so the subscriptions attach to
        /// the fetched records.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// Deserialized objects also pass through Init, so the border and fill subscriptions exist
        /// however the object was obtained.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            Init();
        }

        /// <summary>
        /// Links any property change on the border or fill record to a recheck of the rules
        /// registered for that property.
        /// </summary>
        private void Init()
        {
            BorderStyle.PropertyChanged += BorderStyle_PropertyChanged;
            Fill.PropertyChanged += Fill_PropertyChanged;
        }

        private void Fill_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the fill reruns the fill rule, not only a change to UseFill.
            BusinessRules.CheckRules(FillProperty);
        }

        private void BorderStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(BorderStyleProperty);
        }

        /// <summary>
        /// Both rules are lambdas attached to the record properties, so they run when the handlers
        /// above call CheckRules for those properties.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddBorderStyleRule();
            AddFillRule();
        }

        private void AddBorderStyleRule()
        {
            // If the border line is off, fill is turned on. For example, unticking IsLineUsed
            // while fill is off sets UseFill to true. That change fires the fill rule, which finds
            // fill on and does nothing, so the two rules do not loop.
            Lambda lambda = new Lambda(BorderStyleProperty, delegate(RuleContext t)
                                                                                    {
                                                                                        var theScaleFigure = t.Target as SectorRingNormalInfo;
                                                                                        if (theScaleFigure != null)
                                                                                        {
                                                                                            if (!theScaleFigure.BorderStyle.IsLineUsed)
                                                                                            {
                                                                                                theScaleFigure.Fill.UseFill = true;
                                                                                            }
                                                                                        }
                                                                                    });

            BusinessRules.AddRule(lambda);
        }

        private void AddFillRule()
        {
            // This mirrors the border rule: turning fill off turns the border line on. The line
            // change then runs the border rule, which sees the line on and stops.
            Lambda lambda = new Lambda(FillProperty, delegate(RuleContext t)
                                                                             {
                                                                                 var theScaleFigure = t.Target as SectorRingNormalInfo;
                                                                                 if (theScaleFigure != null)
                                                                                 {
                                                                                     if (!theScaleFigure.Fill.UseFill)
                                                                                     {
                                                                                         theScaleFigure.BorderStyle.IsLineUsed = true;
                                                                                     }
                                                                                 }
                                                                             });

            BusinessRules.AddRule(lambda);
        }

        #region FetchChild
        
        /// <summary>
        /// 实例化标准扇形环
        /// </summary>
        public static SectorRingNormalInfo FetchAsChild(SectorRingNormalInfoDto sectorRingNormalInfoDto)
        {
            // DataPortal.FetchChild creates the object and calls Child_Fetch with the DTO.
            return DataPortal.FetchChild<SectorRingNormalInfo>(sectorRingNormalInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(SectorRingNormalInfoDto sectorRingNormalInfoDto)
        {
            // A null DTO throws before any property is touched.
            if (sectorRingNormalInfoDto == null)
            {
                throw new ArgumentNullException("sectorRingNormalInfoDto");
            }
            // Child objects missing from the record are skipped, leaving those properties as the
            // type default, except BorderStyle and Fill: Init and the rules need both, so they get
            // the Child_Create default. Scale is always copied, so a missing value becomes 0.
            using (BypassPropertyChecks)
            {
                if (sectorRingNormalInfoDto.BorderStyle != null)
                {
                    BorderStyle = GraphicsDashStyle.FetchAsChild(sectorRingNormalInfoDto.BorderStyle);
                }
                else
                {
                    BorderStyle = GraphicsDashStyle.CreateAsChild();
                    BorderStyle.IsLineUsed = true;
                }
                if (sectorRingNormalInfoDto.Angle != null)
                {
                    Angle = GraphicsAngle.FetchAsChild(sectorRingNormalInfoDto.Angle);
                }
                Scale = sectorRingNormalInfoDto.Scale;
                if (sectorRingNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(sectorRingNormalInfoDto.Position);
                }
                if (sectorRingNormalInfoDto.Rotate != null)
                {
                    Rotate = GraphicsRotate.FetchAsChild(sectorRingNormalInfoDto.Rotate);
                }
                if (sectorRingNormalInfoDto.Fill != null)
                {
                    Fill = GraphicsFill.FetchAsChild(sectorRingNormalInfoDto.Fill);
                }
                else
                {
                    Fill = GraphicsFill.CreateAsChild();
                }
                if (sectorRingNormalInfoDto.Shadow != null)
                {
                    Shadow = GraphicsShadow.FetchAsChild(sectorRingNormalInfoDto.Shadow);
                }
            }
            // OnFetched is called directly, after the bypass block has ended, so Init hooks the
            // records that were just assigned.
            OnFetched();
        }

        #endregion

        #region Save from View-Model to Data-Transfer-Object

        /// <summary>
        /// 将View-Model转成Data-Transfer-Object，用于后续的持久化操作
        /// </summary>
        /// <param name="sectorRingNormalInfoDto">需要从View-Model抽取出来的资讯被保存在这个参数里面</param>
        public void Save(SectorRingNormalInfoDto sectorRingNormalInfoDto)
        {
            if (sectorRingNormalInfoDto == null)
            {
                throw new ArgumentNullException("sectorRingNormalInfoDto");
            }
            // Each record is written only when present. A missing DTO part is created first, and
            // an existing one is written into in place, so the caller's DTO objects are reused.
            if (BorderStyle != null)
            {
                if (sectorRingNormalInfoDto.BorderStyle == null)
                {
                    sectorRingNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(sectorRingNormalInfoDto.BorderStyle);
            }
            if (Angle != null)
            {
                if (sectorRingNormalInfoDto.Angle == null)
                {
                    sectorRingNormalInfoDto.Angle = new GraphicsAngleDto();
                }
                Angle.Save(sectorRingNormalInfoDto.Angle);
            }
            // Scale is written every time, to match the fetch side, which always copies it.
            sectorRingNormalInfoDto.Scale = Scale;
            if (Position != null)
            {
                if (sectorRingNormalInfoDto.Position == null)
                {
                    sectorRingNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(sectorRingNormalInfoDto.Position);
            }
            if (Rotate != null)
            {
                if (sectorRingNormalInfoDto.Rotate == null)
                {
                    sectorRingNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(sectorRingNormalInfoDto.Rotate);
            }
            if (Fill != null)
            {
                if (sectorRingNormalInfoDto.Fill == null)
                {
                    sectorRingNormalInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(sectorRingNormalInfoDto.Fill);
            }
            // When Shadow is null, any shadow part already in the DTO is left unchanged.
            if (Shadow != null)
            {
                if (sectorRingNormalInfoDto.Shadow == null)
                {
                    sectorRingNormalInfoDto.Shadow = new GraphicsShadowDto();
                }
                Shadow.Save(sectorRingNormalInfoDto.Shadow);
            }
        }

        #endregion
        
        #endregion
    }
}
