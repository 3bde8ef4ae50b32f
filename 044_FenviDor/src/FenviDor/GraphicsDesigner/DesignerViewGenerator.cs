/*
 * Builds a live WPF view from a graphic's XAML and links each view element to its model graphic
 * through an IViewBinder. The constructor parses the XAML once, then walks the logical tree from
 * the root. For each element it looks up the element's id in the graphic's id-to-graphic map,
 * binds the pair and records it. Dispose unbinds every recorded pair, but it does not clear the
 * record or the View.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using System.Xml;

namespace FenviDor.GraphicsDesigner {
    /// <summary>
    /// GenerateView
    /// Binding
    ///		Set IGraphic DataContext
    ///		<see cref="IViewBinder"/>
    /// Dispose
    ///		UnBind
    /// </summary>
    public class DesignerViewGenerator : IDisposable {

        #region Fish

        private readonly IGraphic graphic;		// 不能删除，需要固定的IGraphic
        private readonly IViewBinder viewBinder;
        /// <summary>
        /// Holds every element that was bound, with its graphic, so Dispose unbinds exactly those
        /// pairs.
        /// </summary>
        private readonly IDictionary<UIElement, IGraphic> viewGraphicDictionary;

        public UIElement View { get; private set; }

        #endregion

        #region 构造器

        /// <summary>
        /// 静态部件构建
        /// ---递归构建树
        /// ---绑定和生成字典
        /// </summary>
        public DesignerViewGenerator([NotNull] IGraphic graphic, [NotNull] IViewBinder viewBinder) {

            if (graphic == null) { throw new ArgumentNullException("graphic"); }

            if (viewBinder == null) { throw new ArgumentNullException("viewBinder"); }

            this.graphic = graphic;

            this.viewBinder = viewBinder;

            viewGraphicDictionary = new Dictionary<UIElement, IGraphic>();

            // Because this runs in the constructor, View is set before any caller sees the object,
            // and XAML parse or id lookup errors surface from the constructor.
            GenerateView();
        }

        /// <summary>
        /// 对Graphic类实例的XamlCode进行编译生成界面
        /// </summary>
        private void GenerateView() {

            using (StringReader stringReader = new StringReader(graphic.GetViewXaml().ToString())) {
                using (var reader = XmlReader.Create(stringReader)) {
                    var view = XamlReader.Load(reader) as UIElement;
                    if (view == null) {
                        throw new InvalidOperationException("Root element must be a UIElement.");
                    }
                    Bind(view, graphic.GetDescendantsAndSelf());
                    View = view;
                }
            }
        }

        /// <summary>
        /// 绑定枝干View到枝干Model
        /// 添加到字典中
        /// </summary>
        private void Bind(UIElement view, IDictionary<Guid, IGraphic> graphicDictionary) {
            var guid = GrapiscModelExtension.GetId(view);
            // The indexer throws KeyNotFoundException if an element carries an id that is not
            // among the graphic's descendants or the graphic itself.
            var graphic = graphicDictionary[guid];
            viewBinder.Bind(view, graphic);
            viewGraphicDictionary.Add(view, graphic);

            // Only logical children that are UIElements are visited, so other content, such as
            // text, is neither bound nor recorded.
            foreach (var item in LogicalTreeHelper.GetChildren(view).OfType<UIElement>()) {
                Bind(item, graphicDictionary);
            }
        }



        #endregion

        #region 清理

        /// <summary>
        /// 遍历解绑字典
        /// </summary>
        public void Dispose() {

            foreach (var kv in viewGraphicDictionary) {
                viewBinder.UnBind(kv.Key, kv.Value);
            }
        }

        #endregion

    }
}
