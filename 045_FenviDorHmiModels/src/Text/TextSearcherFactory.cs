/*
 * Maps graphic types to functions that build text searchers. Create runs the creator registered
 * for the model's GraphicType, or returns one shared EmptyTextSearcher. RegisterDefault covers
 * only static text and windows, and the window searcher also receives this factory. Register and
 * RegisterDefault both use Dictionary.Add, so registering a type twice throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Window;

namespace FenviDor.Hmi.Models.Text
{
    /// <summary>文本搜索器工厂。</summary>
    public class TextSearcherFactory : ITextSearcherFactory
    {
        private readonly EmptyTextSearcher _emptyTextSearcher = new EmptyTextSearcher();

        private readonly Dictionary<GraphicType, Func<IGraphicModel, ITextSearcher>> _creators =
            new Dictionary<GraphicType, Func<IGraphicModel, ITextSearcher>>();

        /// <inheritdoc />
        public ITextSearcher Create(IGraphicModel graphic)
        {
            // A null graphic fails on the GraphicType read. A search over a type with no entry
            // contributes no results, and a registered type yields a new searcher on every call.
            return _creators.ContainsKey(graphic.GraphicType)
                       ? _creators[graphic.GraphicType]
                             .Invoke(graphic)
                       : _emptyTextSearcher;
        }

        /// <summary>注册指定类型的图元创建操作。</summary>
        /// <param name="type">图元类型。</param>
        /// <param name="creator">指定类型的图元创建操作。</param>
        public void Register([NotNull]GraphicType type, [NotNull]Func<IGraphicModel, ITextSearcher> creator)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            _creators.Add(type, creator);
        }

        /// <summary>注册默认的图元类型创建操作。</summary>
        public void RegisterDefault()
        {
            _creators.Add(GraphicTypes.StaticText, model => new StaticTextTextSearcher((IStaticTextModel)model));
            _creators.Add(GraphicTypes.Window, model => new WindowTextSearcher((IHmiWindowModel)model, this));
        }
    }
}
