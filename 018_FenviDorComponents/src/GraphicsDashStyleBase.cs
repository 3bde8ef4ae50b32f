/*
 * Holds the line settings of a graphic (shown or not, colour, width, dash style and whether the
 * line may be changed) as CSLA managed properties, and moves them to and from a
 * GraphicsDashStyleBaseDto. A new object gets its defaults from Child_Create. A loaded object is
 * filled by Child_Fetch, and Save writes the same five values back into a DTO the caller supplies.
 * Derived types pass themselves as T, so the property registrations and data portal calls are
 * typed to the concrete class.
 */
using System;
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;
using FenviDor.Model;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
    /// <summary>
    ///     图形中线条的基类
    /// </summary>
    ///<typeparam name="T">图形</typeparam>
    [Serializable]
    public class GraphicsDashStyleBase<T> : XmlModelBase<T>, IGraphicsDashStyle, IGraphicDashStyleModel
        where T : GraphicsDashStyleBase<T>
    {
        #region Property

        /// <summary>
        ///     线条是否显示
        /// </summary>
        public static readonly PropertyInfo<bool> IsLineUsedProperty = RegisterProperty<bool>(c => c.IsLineUsed);

        /// <summary>
        ///     线条是否显示
        /// </summary>
        public bool IsLineUsed
        {
            get { return GetProperty(IsLineUsedProperty); }
            set { SetProperty(IsLineUsedProperty, value); }
        }

        /// <summary>
        ///     线条颜色
        /// </summary>
        public static readonly PropertyInfo<string> LineColorProperty = RegisterProperty<string>(c => c.LineColor);

        /// <summary>
        ///     线条颜色
        /// </summary>
        public string LineColor
        {
            get { return GetProperty(LineColorProperty); }
            set { SetProperty(LineColorProperty, value); }
        }

        /// <summary>
        ///     线条宽度
        /// </summary>
        public static readonly PropertyInfo<double> LineWidthProperty = RegisterProperty<double>(c => c.LineWidth);

        /// <summary>
        ///     线条宽度
        /// </summary>
        public double LineWidth
        {
            get { return GetProperty(LineWidthProperty); }
            set { SetProperty(LineWidthProperty, value); }
        }

        /// <summary>
        ///     线条样式
        /// </summary>
        public static readonly PropertyInfo<DashStyleType> LineDashStyleProperty =
            RegisterProperty<DashStyleType>(c => c.LineDashStyle);

        /// <summary>
        ///     线条样式
        /// </summary>
        public DashStyleType LineDashStyle
        {
            get { return GetProperty(LineDashStyleProperty); }
            set { SetProperty(LineDashStyleProperty, value); }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public static readonly PropertyInfo<bool> LineCanChangedProperty =
            RegisterProperty<bool>(c => c.LineCanChanged);

        /// <summary>
        /// 属性
        /// </summary>
        public bool LineCanChanged
        {
            get { return GetProperty(LineCanChangedProperty); }
            set { SetProperty(LineCanChangedProperty, value); }
        }

        #endregion

        #region Data Access

        /// <summary>
        ///     创建
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without running authorization and
            // business rules for each property. LineCanChanged is not assigned here, so it keeps
            // the default that the property registration gives it.
            using (BypassPropertyChecks)
            {
                IsLineUsed = true;
                LineColor = "Black";
                LineDashStyle = DashStyleType.Solid;
                LineWidth = 1;
            }
            // Called only after the defaults are in place, so the base class's creation work sees
            // a fully initialised line style.
            base.Child_Create();
        }

        /// <summary>
        ///     获取
        /// </summary>
        /// <param name="graphicsDashStyleBaseDto">图形</param>
        [System.Reflection.Obfuscation]
        protected void Child_Fetch(GraphicsDashStyleBaseDto graphicsDashStyleBaseDto)
        {
            // Fetch needs a source object; a null DTO fails at once instead of leaving the
            // properties half loaded.
            if (graphicsDashStyleBaseDto == null) throw new ArgumentNullException("graphicsDashStyleBaseDto");

            using (BypassPropertyChecks)
            {
                IsLineUsed = graphicsDashStyleBaseDto.IsLineUsed;
                LineColor = graphicsDashStyleBaseDto.LineColor;
                LineWidth = graphicsDashStyleBaseDto.LineWidth;
                // The DTO keeps its own dash style representation, which FromDto converts to
                // DashStyleType. Save uses ToDto for the reverse, so a fetch followed by a save
                // reproduces the same DTO value.
                LineDashStyle = graphicsDashStyleBaseDto.LineDashStyle.FromDto();
                LineCanChanged = graphicsDashStyleBaseDto.LineCanChanged;
            }
        }

        #endregion

        #region Extended Data Access

        /// <summary>
        ///     保存
        /// </summary>
        /// <param name="graphicsDashStyleBaseDto"></param>
        protected void Save(GraphicsDashStyleBaseDto graphicsDashStyleBaseDto)
        {
            // Save fills a DTO the caller already created instead of making a new one, so a
            // derived class can pass its own DTO.
            if (graphicsDashStyleBaseDto == null) throw new ArgumentNullException("graphicsDashStyleBaseDto");

            // Writes the same five fields that Child_Fetch reads, and nothing else.
            graphicsDashStyleBaseDto.IsLineUsed = IsLineUsed;
            graphicsDashStyleBaseDto.LineColor = LineColor;
            graphicsDashStyleBaseDto.LineWidth = LineWidth;
            graphicsDashStyleBaseDto.LineDashStyle = LineDashStyle.ToDto();
            graphicsDashStyleBaseDto.LineCanChanged = LineCanChanged;
        }

        #endregion
    }
}
