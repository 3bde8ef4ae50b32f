/*
 * Holds a polygon's shared visual parts (border line, position, rotation, fill, shadow) as CSLA
 * child objects, and moves them to and from a transfer object. New and fetched instances both
 * build every part inside BypassPropertyChecks, then Init subscribes to PropertyChanged on
 * BorderStyle and Fill so that a change inside either part re-runs the rules for the matching
 * parent property. Two Lambda rules keep at least one of line and fill switched on. Save writes
 * each non-null part into the transfer object, creating a sub-object only where one is missing.
 */
using System;
using System.Reflection;
using Csla;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 多边型通用属性。
    /// 带有（边线、位置、旋转、填充、阴影）
    /// </summary>
    [Serializable]
    public class PolygonNormalInfo : XmlModelBase<PolygonNormalInfo>
    {
        #region 属性

        /// <summary>
        /// 边线属性
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashStyle> BorderStyleProperty =
            RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats each part as a child of this
        /// object. The setter is private, so only this class's create and fetch paths assign parts;
        /// callers change the part's own properties instead.
        /// </summary>
        public GraphicsDashStyle BorderStyle
        {
            get { return GetProperty(BorderStyleProperty); }
            private set { SetProperty(BorderStyleProperty, value); }
        }

        /// <summary>
        /// 坐标位置属性
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        /// <summary>
        /// 旋转属性
        /// </summary>
        public static readonly PropertyInfo<GraphicsRotate> RotateProperty =
            RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);

        public GraphicsRotate Rotate
        {
            get { return GetProperty(RotateProperty); }
            private set { SetProperty(RotateProperty, value); }
        }

        /// <summary>
        /// 填充属性
        /// </summary>
        public static readonly PropertyInfo<GraphicsFill> FillProperty =
            RegisterProperty<GraphicsFill>(c => c.Fill, RelationshipTypes.Child);

        public GraphicsFill Fill
        {
            get { return GetProperty(FillProperty); }
            private set { SetProperty(FillProperty, value); }
        }

        /// <summary>
        /// 阴影属性
        /// </summary>
        public static readonly PropertyInfo<GraphicsShadow> ShadowProperty =
            RegisterProperty<GraphicsShadow>(c => c.Shadow, RelationshipTypes.Child);

        public GraphicsShadow Shadow
        {
            get { return GetProperty(ShadowProperty); }
            private set { SetProperty(ShadowProperty, value); }
        }

        #endregion

        #region 创建、init

        private PolygonNormalInfo()
        {
            /* Use factory methods and do not use direct creation. */
        }

        public static PolygonNormalInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance through the private constructor, marks it
            // as a child and calls Child_Create.
            return DataPortal.CreateChild<PolygonNormalInfo>();
        }

        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks the setters skip authorization and rule checks, so
            // assigning parts here does not run the Lambda rules against half-built state.
            using (BypassPropertyChecks)
            {
                BorderStyle = GraphicsDashStyle.CreateAsChild();
                Position = GraphicsPosition.CreateAsChild();
                Rotate = GraphicsRotate.CreateAsChild();
                Fill = GraphicsFill.CreateAsChild();
                Shadow = GraphicsShadow.CreateAsChild();

                // A new polygon starts with its outline on. The change-event handlers are not
                // attached until Init runs, so this assignment does not trigger the fill rule.
                BorderStyle.IsLineUsed = true;

                // Init runs after all five parts exist, because it subscribes to events on
                // BorderStyle and Fill.
                Init();
            }

            // The base call comes after the parts are set, so anything it does with this object
            // sees them in place.
            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();
            // Handlers are attached only after a fetch has assigned the final BorderStyle and Fill
            // instances.
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // Re-attaches the part handlers on the deserialized instance, so the rules keep
            // reacting to changes on a copy.
            Init();
        }

        private void Init()
        {
            BorderStyle.PropertyChanged += BorderStyle_PropertyChanged;
            Fill.PropertyChanged += Fill_PropertyChanged;
        }

        private void Fill_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change to any property of Fill re-checks the rule registered on FillProperty, not
            // only changes to UseFill.
            BusinessRules.CheckRules(FillProperty);
        }

        private void BorderStyle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(BorderStyleProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddBorderStyleRule();
            AddFillRule();
        }

        private void AddBorderStyleRule()
        {
            // Example: the line is on and the fill is off, then IsLineUsed is set to false.
            // BorderStyle raises PropertyChanged, CheckRules(BorderStyleProperty) runs this rule,
            // and UseFill becomes true. The result is line off and fill on.
            var rule = new Lambda(BorderStyleProperty, t =>
                                                           {
                                                               // Target is this object, so both parts must be
                                                               // non-null when the rule runs.
                                                               var p = t.Target as PolygonNormalInfo;
                                                               if (!p.BorderStyle.IsLineUsed)
                                                               {
                                                                   // Setting UseFill may in turn raise Fill's
                                                                   // PropertyChanged and run the fill rule. That rule
                                                                   // then leaves the line alone, because the fill is
                                                                   // now on.
                                                                   p.Fill.UseFill = true;
                                                               }
                                                           });

            BusinessRules.AddRule(rule);
        }

        private void AddFillRule()
        {
            // This mirrors the border rule. With the line off, turning the fill off forces
            // IsLineUsed back to true, so the polygon never ends up with both line and fill off.
            var rule = new Lambda(FillProperty, t =>
                                                    {
                                                        var p = t.Target as PolygonNormalInfo;
                                                        if (!p.Fill.UseFill)
                                                        {
                                                            p.BorderStyle.IsLineUsed = true;
                                                        }
                                                    });

            BusinessRules.AddRule(rule);
        }

        #endregion

        #region 数据获取、保存

        #region Fetch

        /// <summary>
        /// Loads from a transfer object; parts that are null in it are not loaded, except that a
        /// missing BorderStyle or Fill gets the Child_Create default.
        /// </summary>
        public static PolygonNormalInfo FetchAsChild(PolygonNormalInfoDto polygonNormalInfoDto)
        {
            // DataPortal.FetchChild creates the instance, marks it as a child and passes the
            // transfer object to Child_Fetch.
            return DataPortal.FetchChild<PolygonNormalInfo>(polygonNormalInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(PolygonNormalInfoDto polygonNormalInfoDto)
        {
            if (polygonNormalInfoDto == null)
            {
                throw new ArgumentNullException("polygonNormalInfoDto");
            }

            // A missing BorderStyle or Fill is created as in Child_Create, because Init and the
            // rules need both; any other missing part leaves that property unset.
            using (BypassPropertyChecks)
            {
                if (polygonNormalInfoDto.BorderStyle != null)
                {
                    BorderStyle = GraphicsDashStyle.FetchAsChild(polygonNormalInfoDto.BorderStyle);
                }
                else
                {
                    BorderStyle = GraphicsDashStyle.CreateAsChild();
                    // This matches the default from Child_Create, so a transfer object without a
                    // border still loads with a visible outline.
                    BorderStyle.IsLineUsed = true;
                }
                if (polygonNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(polygonNormalInfoDto.Position);
                }
                if (polygonNormalInfoDto.Rotate != null)
                {
                    Rotate = GraphicsRotate.FetchAsChild(polygonNormalInfoDto.Rotate);
                }
                if (polygonNormalInfoDto.Fill != null)
                {
                    Fill = GraphicsFill.FetchAsChild(polygonNormalInfoDto.Fill);
                }
                else
                {
                    Fill = GraphicsFill.CreateAsChild();
                }
                if (polygonNormalInfoDto.Shadow != null)
                {
                    Shadow = GraphicsShadow.FetchAsChild(polygonNormalInfoDto.Shadow);
                }
            }

            // Called explicitly once every part is assigned, which attaches the handlers through
            // Init.
            OnFetched();
        }

        #endregion

        #region Save

        /// <summary>
        /// Fills a caller-supplied transfer object in place. Existing sub-objects are reused and
        /// overwritten by each part's Save. A part that is null here leaves the matching sub-object
        /// untouched, whether it is absent or left from earlier data.
        /// </summary>
        public void Save(PolygonNormalInfoDto polygonNormalInfoDto)
        {
            if (polygonNormalInfoDto == null)
            {
                throw new ArgumentNullException("polygonNormalInfoDto");
            }

            if (BorderStyle != null)
            {
                if (polygonNormalInfoDto.BorderStyle == null)
                {
                    // A sub-object is created only when missing, so the part's Save always
                    // receives a non-null target.
                    polygonNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(polygonNormalInfoDto.BorderStyle);
            }

            if (Position != null)
            {
                if (polygonNormalInfoDto.Position == null)
                {
                    polygonNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(polygonNormalInfoDto.Position);
            }

            if (Rotate != null)
            {
                if (polygonNormalInfoDto.Rotate == null)
                {
                    polygonNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(polygonNormalInfoDto.Rotate);
            }

            if (Fill != null)
            {
                if (polygonNormalInfoDto.Fill == null)
                {
                    polygonNormalInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(polygonNormalInfoDto.Fill);
            }

            if (Shadow != null)
            {
                if (polygonNormalInfoDto.Shadow == null)
                {
                    polygonNormalInfoDto.Shadow = new GraphicsShadowDto();
                }
                Shadow.Save(polygonNormalInfoDto.Shadow);
            }
        }

        #endregion

        #endregion
    }
}
