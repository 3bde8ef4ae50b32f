/*
 * Holds the shared settings of a sector shape as six child objects: border style, angle, position,
 * rotation, fill and shadow. It moves them to and from a SectorNormalInfoDto. CreateAsChild builds
 * all six with defaults, FetchAsChild copies them from a transfer object, and Save writes every
 * non-null child back into one. After creation, fetch or deserialization, Init hooks the
 * PropertyChanged events of BorderStyle and Fill, so a change in either child reruns that
 * property's rule. The two rules are coupled: switching the border line off turns the fill on, and
 * switching the fill off turns the border line on.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using FenviDor.GraphicsDesign;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     扇形的通常共用值
    /// </summary>
    [Serializable]
    public class SectorNormalInfo : XmlModelBase<SectorNormalInfo>
    {
        /// <summary>
        ///     边框
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashStyle> BorderStyleProperty =
            RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);

        /// <summary>
        ///     角度信息
        /// </summary>
        public static readonly PropertyInfo<GraphicsAngle> AngleProperty =
            RegisterProperty<GraphicsAngle>(c => c.Angle, RelationshipTypes.Child);

        /// <summary>
        ///     扇形的位置信息
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        /// <summary>
        ///     旋转信息
        /// </summary>
        public static readonly PropertyInfo<GraphicsRotate> RotateProperty =
            RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);

        /// <summary>
        ///     填充
        /// </summary>
        public static readonly PropertyInfo<GraphicsFill> FillProperty =
            RegisterProperty<GraphicsFill>(c => c.Fill, RelationshipTypes.Child);

        /// <summary>
        ///     阴影
        /// </summary>
        public static readonly PropertyInfo<GraphicsShadow> ShadowProperty =
            RegisterProperty<GraphicsShadow>(c => c.Shadow, RelationshipTypes.Child);

        /// <summary>
        /// The private constructor leaves every child null; only Child_Create fills them all, while
        /// Child_Fetch sets only those present in the transfer object, plus a default BorderStyle
        /// and Fill where those are missing.
        /// </summary>
        private SectorNormalInfo()
        {
            /* require use of factory methods */
        }

        /// <summary>
        ///     边框
        /// </summary>
        public GraphicsDashStyle BorderStyle
        {
            // Read-only from outside, like the other five children; only Child_Create and
            // Child_Fetch assign them, and they do so inside BypassPropertyChecks.
            get { return GetProperty(BorderStyleProperty); }
            private set { SetProperty(BorderStyleProperty, value); }
        }

        /// <summary>
        ///     角度信息
        /// </summary>
        public GraphicsAngle Angle
        {
            get { return GetProperty(AngleProperty); }
            private set { SetProperty(AngleProperty, value); }
        }

        /// <summary>
        ///     扇形的位置信息
        /// </summary>
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        /// <summary>
        ///     旋转信息
        /// </summary>
        public GraphicsRotate Rotate
        {
            get { return GetProperty(RotateProperty); }
            private set { SetProperty(RotateProperty, value); }
        }

        /// <summary>
        ///     填充
        /// </summary>
        public GraphicsFill Fill
        {
            get { return GetProperty(FillProperty); }
            private set { SetProperty(FillProperty, value); }
        }

        /// <summary>
        ///     阴影
        /// </summary>
        public GraphicsShadow Shadow
        {
            get { return GetProperty(ShadowProperty); }
            private set { SetProperty(ShadowProperty, value); }
        }

        /// <summary>
        ///     创建新的对象
        /// </summary>
        /// <returns></returns>
        public static SectorNormalInfo CreateAsChild()
        {
            // Goes through the data portal to Child_Create, so the result has all six children set
            // and the border line switched on.
            return DataPortal.CreateChild<SectorNormalInfo>();
        }

        /// <summary>
        ///     创建新的对象
        /// </summary>
        protected override void Child_Create()
        {
            // Assigning children with checks bypassed keeps the rules from running while some
            // children are still null.
            using (BypassPropertyChecks)
            {
                BorderStyle = GraphicsDashStyle.CreateAsChild();
                Angle = GraphicsAngle.CreateAsChild();
                Position = GraphicsPosition.CreateAsChild();
                Rotate = GraphicsRotate.CreateAsChild();
                Fill = GraphicsFill.CreateAsChild();
                Shadow = GraphicsShadow.CreateAsChild();

                // The default is border line on. It is set before Init attaches the handlers, so
                // no rule runs for it.
                BorderStyle.IsLineUsed = true;
                // Init must come after the assignments above because it dereferences BorderStyle
                // and Fill.
                Init();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this itself at its end, so a fetched object gets the same event hooks
        /// as a created one.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// Attaches the child event hooks again on an object produced by deserialization, so the
        /// border/fill coupling keeps working on it.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            Init();
        }

        /// <summary>
        /// BorderStyle and Fill must not be null here; Child_Fetch creates either one that the
        /// transfer object lacks.
        /// </summary>
        private void Init()
        {
            // Any property change on these children reruns their rule, not just IsLineUsed or
            // UseFill; the rule bodies simply do nothing when their condition is not met.
            BorderStyle.PropertyChanged += BorderStyle_PropertyChanged;
            Fill.PropertyChanged += Fill_PropertyChanged;
        }

        private void Fill_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reruns the rules attached to FillProperty, which include the one added in
            // AddFillRule.
            BusinessRules.CheckRules(FillProperty);
        }

        private void BorderStyle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(BorderStyleProperty);
        }

        /// <summary>
        /// Both rules are Lambda rules whose bodies change the other child instead of reporting a
        /// broken rule, so they couple the two settings rather than validate them.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddBorderStyleRule();
            AddFillRule();
        }

        private void AddBorderStyleRule()
        {
            var rule = new Csla.Rules.CommonRules.Lambda(BorderStyleProperty,
                t =>
                    {
                        var target = (SectorNormalInfo)t.Target;
                        // Example: a caller clears BorderStyle.IsLineUsed. The border child raises
                        // PropertyChanged, BorderStyle_PropertyChanged reruns this rule, and
                        // Fill.UseFill becomes true. If the line is on, nothing changes.
                        if (!target.BorderStyle.IsLineUsed)
                        {
                            // If this raises Fill's PropertyChanged, the fill rule runs but finds
                            // UseFill true and changes nothing, so the two rules do not keep
                            // triggering each other.
                            target.Fill.UseFill = true;
                        }
                    });
            BusinessRules.AddRule(rule);
        }

        private void AddFillRule()
        {
            var rule = new Csla.Rules.CommonRules.Lambda(FillProperty,
                t =>
                    {
                        var target = (SectorNormalInfo)t.Target;
                        // Mirror of the border rule: clearing UseFill turns the border line on,
                        // and with the fill on, the line setting is left as it is.
                        if (!target.Fill.UseFill)
                        {
                            target.BorderStyle.IsLineUsed = true;
                        }
                    });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        ///     加载
        /// </summary>
        /// <param name="sectorNormalInfoDto"></param>
        /// <returns></returns>
        public static SectorNormalInfo FetchAsChild(SectorNormalInfoDto sectorNormalInfoDto)
        {
            // The given transfer object goes to Child_Fetch, where null is rejected.
            return DataPortal.FetchChild<SectorNormalInfo>(sectorNormalInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(SectorNormalInfoDto sectorNormalInfoDto)
        {
            // A null transfer object is rejected; a null child inside it is skipped instead, which
            // leaves that property null, except BorderStyle and Fill: Init and the rules need both,
            // so they get the Child_Create default.
            if (sectorNormalInfoDto == null)
            {
                throw new ArgumentNullException("sectorNormalInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // A fetched BorderStyle keeps whatever IsLineUsed the transfer object holds; only
                // the created replacement forces the line on.
                if (sectorNormalInfoDto.BorderStyle != null)
                {
                    BorderStyle = GraphicsDashStyle.FetchAsChild(sectorNormalInfoDto.BorderStyle);
                }
                else
                {
                    BorderStyle = GraphicsDashStyle.CreateAsChild();
                    BorderStyle.IsLineUsed = true;
                }

                if (sectorNormalInfoDto.Angle != null)
                {
                    Angle = GraphicsAngle.FetchAsChild(sectorNormalInfoDto.Angle);
                }

                if (sectorNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(sectorNormalInfoDto.Position);
                }

                if (sectorNormalInfoDto.Rotate != null)
                {
                    Rotate = GraphicsRotate.FetchAsChild(sectorNormalInfoDto.Rotate);
                }

                // A created replacement Fill keeps GraphicsFill's own UseFill default; only the
                // border replacement gets an explicit value here.
                if (sectorNormalInfoDto.Fill != null)
                {
                    Fill = GraphicsFill.FetchAsChild(sectorNormalInfoDto.Fill);
                }
                else
                {
                    Fill = GraphicsFill.CreateAsChild();
                }

                if (sectorNormalInfoDto.Shadow != null)
                {
                    Shadow = GraphicsShadow.FetchAsChild(sectorNormalInfoDto.Shadow);
                }
            }

            // Runs after every child is assigned, so Init finds BorderStyle and Fill set.
            OnFetched();
        }

        /// <summary>
        ///     保存
        /// </summary>
        /// <param name="sectorNormalInfoDto"></param>
        public void Save(SectorNormalInfoDto sectorNormalInfoDto)
        {
            // Writes into the caller's transfer object rather than returning a new one; null is
            // rejected before anything is written.
            if (sectorNormalInfoDto == null)
            {
                throw new ArgumentNullException("sectorNormalInfoDto");
            }

            // Every child follows the same pattern. A null child is skipped and leaves the DTO's
            // part as it was. Otherwise a missing DTO part is created and the child writes its
            // values into it. A null Angle, Position, Rotate or Shadow in the fetched DTO stays
            // null here, so Save does not write that part back.
            if (BorderStyle != null)
            {
                if (sectorNormalInfoDto.BorderStyle == null)
                {
                    sectorNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(sectorNormalInfoDto.BorderStyle);
            }

            if (Angle != null)
            {
                if (sectorNormalInfoDto.Angle == null)
                {
                    sectorNormalInfoDto.Angle = new GraphicsAngleDto();
                }
                Angle.Save(sectorNormalInfoDto.Angle);
            }

            if (Position != null)
            {
                if (sectorNormalInfoDto.Position == null)
                {
                    sectorNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(sectorNormalInfoDto.Position);
            }

            if (Rotate != null)
            {
                if (sectorNormalInfoDto.Rotate == null)
                {
                    sectorNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(sectorNormalInfoDto.Rotate);
            }

            if (Fill != null)
            {
                if (sectorNormalInfoDto.Fill == null)
                {
                    sectorNormalInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(sectorNormalInfoDto.Fill);
            }

            if (Shadow != null)
            {
                if (sectorNormalInfoDto.Shadow == null)
                {
                    sectorNormalInfoDto.Shadow = new GraphicsShadowDto();
                }
                Shadow.Save(sectorNormalInfoDto.Shadow);
            }
        }
    }
}
