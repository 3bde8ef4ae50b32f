using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Text;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.Window;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// 窗口文本搜索器。
    /// </summary>
    public class WindowTextSearcher : ITextSearcher
    {
        private readonly IHmiWindowModel _windowModel;
        private readonly ITextSearcherFactory _textSearcherFactory;
        /// <summary>
        /// 依赖关系解析程序。
        /// </summary>
        public IDependencyResolver Resolver { get; set; }


        /// <summary>
        /// 初始化 WindowTextSearcher 类的新实例。
        /// </summary>
        public WindowTextSearcher([NotNull] IHmiWindowModel windowModel, [NotNull] ITextSearcherFactory textSearcherFactory)
        {
            if (windowModel == null)
                throw new ArgumentNullException("windowModel");
            if (textSearcherFactory == null)
                throw new ArgumentNullException("textSearcherFactory");

            _windowModel = windowModel;
            _textSearcherFactory = textSearcherFactory;
        }


        /// <summary>
        /// 搜索文本或文本引用。
        /// </summary>
        public IEnumerable<TextSearchResult> SearchText(TextSearchOption option, Location location)
        {
            if (option == null)
                throw new ArgumentNullException("option");

            // Results from all components are gathered into one list, in the order Foreach visits
            // them. If the window has no components, the list is empty.
            var textSearchResults = new List<TextSearchResult>();
            // Each component searcher builds its own locations under the window's graphics frame,
            // as the window's address hits and its locator read them. A null location is not checked here.
            var graphicsLocation = location.AppendNew(WindowLocationTable.Graphics);
            _windowModel.Foreach(model => textSearchResults.AddRange(_textSearcherFactory.Create(model).SearchText(option, graphicsLocation)));
            return textSearchResults;
        }
    }
}
