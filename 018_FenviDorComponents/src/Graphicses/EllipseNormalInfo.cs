/*
 * Holds an ellipse's shape type and its child style objects (outline, position, rotation, fill,
 * shadow), and loads them from and saves them to an EllipseNormalInfoDto. It is built through
 * CreateAsChild or FetchAsChild; both paths end by calling Init, which lets edits inside the
 * outline and fill objects re-run this object's rules. Those rules keep at least one of outline or
 * fill switched on. While the type is Circle, they keep width equal to height. The height from
 * before the last switch to Circle is kept in _preHeight, so it can be restored later.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Presentation;
using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Model;
using Reversible;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     椭圆普通信息
    /// </summary>
    [Serializable]
    public class EllipseNormalInfo : XmlModelBase<EllipseNormalInfo>, IEllipseNormalModel
    {
        /// <summary>
        ///     椭圆类型
        /// </summary>
        public static readonly PropertyInfo<EllipseType> EllipseTypeProperty = RegisterProperty<EllipseType>(c => c.EllipseType);

        /// <summary>
        ///     线型
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashStyle> BorderStyleProperty = RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);

        /// <summary>
        ///     位置
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        /// <summary>
        ///     旋转角度
        /// </summary>
        public static readonly PropertyInfo<GraphicsRotate> RotateProperty = RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);

        /// <summary>
        ///     填充
        /// </summary>
        public static readonly PropertyInfo<GraphicsFill> FillProperty = RegisterProperty<GraphicsFill>(c => c.Fill, RelationshipTypes.Child);

        /// <summary>
        /// 阴影
        /// </summary>
        public static readonly PropertyInfo<GraphicsShadow> ShadowProperty = RegisterProperty<GraphicsShadow>(c => c.Shadow, RelationshipTypes.Child);

        /// <summary>
        /// Height saved when the type last became Circle, read back by the default case of the type
        /// rule. It is written through PreHeight so that the change joins the current transaction.
        /// </summary>
        private double _preHeight;

        /// <summary>
        /// 构造函数
        /// </summary>
        private EllipseNormalInfo()
        {
        }

        /// <summary>
        /// 椭圆类型
        /// </summary>
        public EllipseType EllipseType
        {
            get { return GetProperty(EllipseTypeProperty); }
            set { SetProperty(EllipseTypeProperty, value); }
        }

        /// <summary>
        /// 线型
        /// </summary>
        public GraphicsDashStyle BorderStyle
        {
            get { return GetProperty(BorderStyleProperty); }
            // Child objects are replaced only inside this class, in Child_Create and Child_Fetch;
            // callers change them in place, which is why Init listens to their events.
            private set { SetProperty(BorderStyleProperty, value); }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        /// <summary>
        /// 旋转角度
        /// </summary>
        public GraphicsRotate Rotate
        {
            get { return GetProperty(RotateProperty); }
            private set { SetProperty(RotateProperty, value); }
        }

        /// <summary>
        /// 填充
        /// </summary>
        public GraphicsFill Fill
        {
            get { return GetProperty(FillProperty); }
            private set { SetProperty(FillProperty, value); }
        }

        public GraphicsShadow Shadow
        {
            get { return GetProperty(ShadowProperty); }
            private set { SetProperty(ShadowProperty, value); }
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        public static EllipseNormalInfo CreateAsChild()
        {
            // The data portal creates the instance and runs Child_Create on it.
            return DataPortal.CreateChild<EllipseNormalInfo>();
        }

        protected override void Child_Create()
        {
            // Rules are suppressed while the defaults are assigned, so the outline/fill pair rules
            // and the type rule do not run on half-built children.
            using (BypassPropertyChecks)
            {
                EllipseType = EllipseType.Ellipse;
                BorderStyle = GraphicsDashStyle.CreateAsChild();
                Position = GraphicsPosition.CreateAsChild();
                Rotate = GraphicsRotate.CreateAsChild();
                Fill = GraphicsFill.CreateAsChild();
                Shadow = GraphicsShadow.CreateAsChild();

                // Default is outline on with fill as created, which already satisfies the rule
                // that at least one of the two is on.
                BorderStyle.IsLineUsed = true;
                Init();

                // Seeds the restore value with the starting height, so a restore before any switch
                // to Circle has a value to use.
                _preHeight = Position.Height;

            }
            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();
            // Handlers are attached again after loading, because the fetched children are new
            // objects.
            Init();
            _preHeight = Position.Height;
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // After deserialization the children are new object instances, so the change handlers
            // are attached to them here.
            Init();
        }

        private void Init()
        {
            // Changes to a property inside a child do not set the parent property, so these
            // handlers run the matching rule by hand.
            BorderStyle.PropertyChanged += BorderStylePropertyChanged;
            Fill.PropertyChanged += FillPropertyChanged;
        }

        private void FillPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs the lambda registered in AddFillRule. For example, turning UseFill off causes
            // IsLineUsed to be set to true.
            BusinessRules.CheckRules(FillProperty);
        }

        private void BorderStylePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // 立即刷新
            BusinessRules.CheckRules(BorderStyleProperty);
        }

        /// <summary>
        /// 级联依赖
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Base handling runs first, so the child-change notification still propagates before
            // any size sync below.
            base.OnChildChanged(e);

            // Keeps width and height equal while EllipseType is Circle. Edits made by an undo are
            // let through unchanged, so that reversing one side does not overwrite the other.
            if (e.ChildObject != null && e.ChildObject == Position && e.PropertyChangedArgs != null)
            {
                //若是长宽或等于变换引发，而非由高变换引发，并且类型为“圆形”，那么让高与宽等高
                if (e.PropertyChangedArgs.PropertyName == GraphicsPosition.WidthProperty.Name)
                {
                    // Example: with type Circle, setting Width to 50 sets Height to 50. That
                    // Height change comes back here and sets Width to 50, which is the value it
                    // already has, so the chain stops.
                    if (!Position.IsPropertyReversing(GraphicsPosition.WidthProperty) && EllipseType == EllipseType.Circle)
                    {
                        Position.Height = Position.Width;
                        return;
                    }
                }
                else if (e.PropertyChangedArgs.PropertyName == GraphicsPosition.HeightProperty.Name)
                {
                    if (!Position.IsPropertyReversing(GraphicsPosition.HeightProperty) && EllipseType == EllipseType.Circle)
                    {
                        Position.Width = Position.Height;
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// 增加引擎规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Each call registers one lambda rule, keyed to BorderStyle, Fill and EllipseType
            // respectively.
            base.AddBusinessRules();
            AddBorderStyleRule();
            AddFillRule();
            AddEllipseTypeRule();

        }

        private void AddBorderStyleRule()
        {
            BusinessRules.AddRule(new Lambda(BorderStyleProperty, t =>
            {
                var rule = t.Target as EllipseNormalInfo;

                // If the outline is turned off, fill is forced on, so the ellipse never has
                // neither outline nor fill.
                if (!rule.BorderStyle.IsLineUsed)
                    rule.Fill.UseFill = true;
            }));
        }

        private void AddFillRule()
        {
            BusinessRules.AddRule(new Lambda(FillProperty, t =>
            {
                var rule = t.Target as EllipseNormalInfo;

                // Mirror of the outline rule: if fill is turned off, the outline is forced on.
                if (!rule.Fill.UseFill)
                    rule.BorderStyle.IsLineUsed = true;
            }));
        }
        
        private double PreHeight
        {
            set
            {
                // Nearly equal values are skipped, so repeated switches to Circle at the same
                // height add no transaction entries.
                if (DoubleUtil.AreClose(value,_preHeight))
                    return;

                var oldValue = _preHeight;
                _preHeight = value;
                // The change is recorded with a setter lambda, so undoing it through the
                // transaction writes the old height back into _preHeight.
                Transaction.AddPropertyChange(t => _preHeight = t, oldValue, value);
            }
        }

        private void AddEllipseTypeRule()
        {
            // 当椭圆类别更改为"圆形"时，改变高度为宽度
            BusinessRules.AddRule(new Lambda(EllipseTypeProperty, t =>
            {
                var target = t.Target as EllipseNormalInfo;
                // When the type is being reversed, Position is left alone; its own recorded
                // changes restore the size.
                if (target == null || target.IsPropertyReversing(EllipseTypeProperty))
                    return;

                switch (target.EllipseType)
                {
                    case EllipseType.Ellipse:
                        break;
                    case EllipseType.Circle:
                        // Example: width 40, height 25, switching to Circle stores 25 in PreHeight
                        // and sets height to 40. A later switch to any type other than Ellipse
                        // sets the height back to 25.
                        target.PreHeight = target.Position.Height;
                        target.Position.Height = target.Position.Width;
                        
                        break;
                    // Any type other than Ellipse and Circle gets the height saved at the last
                    // switch to Circle. Switching to Ellipse leaves the size as it is.
                    default:
                        target.Position.Height = target._preHeight;
                        break;
                }
            }));

        }

        /// <summary>
        /// 读取信息
        /// </summary>
        /// <param name="ellipseNormalInfoDto"></param>
        /// <returns></returns>
        public static EllipseNormalInfo FetchAsChild(EllipseNormalInfoDto ellipseNormalInfoDto)
        {
            // The data portal creates the instance and runs Child_Fetch with this DTO.
            return DataPortal.FetchChild<EllipseNormalInfo>(ellipseNormalInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(EllipseNormalInfoDto ellipseNormalInfoDto)
        {
            // A null DTO is rejected before anything is assigned.
            if (ellipseNormalInfoDto == null)
                throw new ArgumentNullException("ellipseNormalInfoDto");

            // Rules are bypassed so that loading stored values does not switch outline or fill on.
            // A child missing from the DTO leaves the property at its current value, except that a
            // missing BorderStyle or Fill is created as in Child_Create, because Init and the rules
            // need both.
            using (BypassPropertyChecks)
            {
                // The type is loaded with rules bypassed, so a stored Circle type does not reset
                // the height.
                EllipseType = ellipseNormalInfoDto.EllipseType.FromDto();

                // When the DTO has no outline, the outline is created switched on, matching
                // Child_Create.
                if (ellipseNormalInfoDto.BorderStyle != null)
                    BorderStyle = GraphicsDashStyle.FetchAsChild(ellipseNormalInfoDto.BorderStyle);
                else
                {
                    BorderStyle = GraphicsDashStyle.CreateAsChild();
                    BorderStyle.IsLineUsed = true;
                }

                // When the DTO has no Position, nothing is assigned, and OnFetched then reads
                // Position.Height from that value.
                if (ellipseNormalInfoDto.Position != null)
                    Position = GraphicsPosition.FetchAsChild(ellipseNormalInfoDto.Position);

                if (ellipseNormalInfoDto.Rotate != null)
                    Rotate = GraphicsRotate.FetchAsChild(ellipseNormalInfoDto.Rotate);

                // A missing fill is created with its defaults, without turning anything on.
                if (ellipseNormalInfoDto.Fill != null)
                    Fill = GraphicsFill.FetchAsChild(ellipseNormalInfoDto.Fill);
                else
                    Fill = GraphicsFill.CreateAsChild();

                if (ellipseNormalInfoDto.Shadow != null)
                    Shadow = GraphicsShadow.FetchAsChild(ellipseNormalInfoDto.Shadow);

            }
            // Runs outside the bypass block. It attaches the handlers and sets _preHeight to the
            // loaded height, so a restore before any switch to Circle returns the stored height.
            OnFetched();
        }

        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="ellipseNormalInfoDto"></param>
        public void Save(EllipseNormalInfoDto ellipseNormalInfoDto)
        {
            if (ellipseNormalInfoDto == null)
                throw new ArgumentNullException("ellipseNormalInfoDto");

            // The type is always written; each child below is written only when it is not null.
            ellipseNormalInfoDto.EllipseType = EllipseType.ToDto();

            if (BorderStyle != null)
            {
                // An existing child DTO is reused and written over, and a new one is created only
                // when it is missing.
                if (ellipseNormalInfoDto.BorderStyle == null)
                    ellipseNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();

                BorderStyle.Save(ellipseNormalInfoDto.BorderStyle);
            }

            if (Position != null)
            {
                if (ellipseNormalInfoDto.Position == null)
                    ellipseNormalInfoDto.Position = new GraphicsPositionDto();

                // Position is written into the DTO in the same way, so a later FetchAsChild reads
                // the same width and height back.
                Position.Save(ellipseNormalInfoDto.Position);
            }

            if (Rotate != null)
            {
                if (ellipseNormalInfoDto.Rotate == null)
                    ellipseNormalInfoDto.Rotate = new GraphicsRotateDto();

                Rotate.Save(ellipseNormalInfoDto.Rotate);
            }

            if (Fill != null)
            {
                if (ellipseNormalInfoDto.Fill == null)
                    ellipseNormalInfoDto.Fill = new GraphicsFillDto();

                Fill.Save(ellipseNormalInfoDto.Fill);
            }

            if (Shadow != null)
            {
                if (ellipseNormalInfoDto.Shadow == null)
                    ellipseNormalInfoDto.Shadow = new GraphicsShadowDto();

                // Shadow is written last; nothing in this method reads the DTO back, so the order
                // of these blocks does not matter.
                Shadow.Save(ellipseNormalInfoDto.Shadow);
            }
        }

    }
}
