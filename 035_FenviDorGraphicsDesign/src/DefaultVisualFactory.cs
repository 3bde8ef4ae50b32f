/*
 * Maps each concrete graphic type to a creator delegate and uses that delegate to build the visual
 * for a graphic. Creators are added through RegisterCreator. GetVisual throws when no creator
 * matches the graphic's runtime type, while TryGetVisual returns null instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Graphic;
using FenviDor.GraphicsDesigner.Presentation;

namespace FenviDor.GraphicsDesign
{
    public class DefaultVisualFactory : IVisualFactory
    {
        private readonly Dictionary<Type, Func<IGraphic, IVisual>> creators;

        public IVisual GetVisual(IGraphic graphic)
        {
            Func<IGraphic, IVisual> creator;
            var graphicType = graphic.GetType();
            // The lookup uses the exact runtime type, so a creator registered for a base type or
            // interface does not match a derived graphic.
            if (false == this.creators.TryGetValue(graphicType, out creator))
            {
                throw new InvalidOperationException("The vector adapter has not registered yet. " + 
                    "The graphic Type is " + graphicType.AssemblyQualifiedName);
            }
            return creator(graphic);
        }

        public IVisual TryGetVisual(IGraphic graphic)
        {
            var graphicType = graphic.GetType();

            return creators.ContainsKey(graphicType) ? creators[graphicType](graphic) : null;
        }

        public void RegisterCreator([NotNull] Type graphicType, [NotNull] Func<IGraphic, IVisual> creator)
        {
            if (graphicType == null) throw new ArgumentNullException("graphicType");
            if (creator == null) throw new ArgumentNullException("creator");

            // Dictionary.Add throws ArgumentException when the same type is registered twice, so
            // an existing creator cannot be replaced this way.
            this.creators.Add(graphicType, creator);
        }

        #region 构造函数

        public DefaultVisualFactory()
        {
            this.creators = new Dictionary<Type, Func<IGraphic, IVisual>>();
        }

        #endregion
    }
}
