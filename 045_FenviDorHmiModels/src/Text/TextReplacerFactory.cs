/*
 * Maps graphic types to functions that build text replacers. Create runs the creator registered
 * for the model's GraphicType, or returns one shared DummyTextReplacer that changes nothing.
 * RegisterDefault covers only static text and windows, and the window replacer also receives this
 * factory. Register and RegisterDefault both use Dictionary.Add, so adding a type that is already
 * present throws ArgumentException.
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
    /// <summary>文本替换器工厂。</summary>
    public class TextReplacerFactory : ITextReplacerFactory
    {
        private readonly DummyTextReplacer _dummyTextReplacer = new DummyTextReplacer();

        private readonly Dictionary<GraphicType, Func<IGraphicModel, ITextReplacer>> _creators =
            new Dictionary<GraphicType, Func<IGraphicModel, ITextReplacer>>();

        /// <inheritdoc />
        public ITextReplacer Create(IGraphicModel graphic)
        {
            // A null graphic fails on the GraphicType read. Any type other than the two defaults
            // gets the no-op replacer unless Register added it, and a registered type yields a new
            // replacer on every call.
            return _creators.ContainsKey(graphic.GraphicType)
                       ? _creators[graphic.GraphicType]
                             .Invoke(graphic)
                       : _dummyTextReplacer;
        }

        /// <summary>注册指定类型的图元创建操作。</summary>
        /// <param name="type">图元类型。</param>
        /// <param name="creator">指定类型的图元创建操作。</param>
        public void Register([NotNull]GraphicType type, [NotNull]Func<IGraphicModel, ITextReplacer> creator)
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
            _creators.Add(GraphicTypes.StaticText, model => new StaticTextTextReplacer((IStaticTextModel)model));
            _creators.Add(GraphicTypes.Window, model => new WindowTextReplacer((IHmiWindowModel)model, this));
        }
    }
}
