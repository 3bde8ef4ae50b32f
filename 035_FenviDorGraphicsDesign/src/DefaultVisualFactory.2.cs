/*
 * Maps each graphic's exact runtime type to a registered creator delegate that builds its visual.
 * Creators are added through RegisterCreator and then looked up by GetVisual, which throws when
 * none matches, or by TryGetVisual, which returns null instead.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Graphic;

namespace FenviDor.GraphicsDesign
{
    public class DefaultVisualFactory : IVisualFactory
    {
        private readonly Dictionary<Type, Func<IGraphic, IVisual>> _creators;

        public IVisual GetVisual(IGraphic graphic)
        {
            Func<IGraphic, IVisual> creator;

            // A null graphic fails here with NullReferenceException.
            var graphicType = graphic.GetType();
            // Lookup uses the exact runtime type, so a creator registered for a base type or
            // interface is not used for derived types.
            if (!_creators.TryGetValue(graphicType, out creator))
                throw new InvalidOperationException("The vector adapter has not registered yet. The graphic Type is " + graphicType.AssemblyQualifiedName);

            return creator(graphic);
        }

        public IVisual TryGetVisual(IGraphic graphic)
        {
            var graphicType = graphic.GetType();
            if (!_creators.ContainsKey(graphicType))
                return null;

            return _creators[graphicType](graphic);
        }

        public void RegisterCreator([NotNull] Type graphicType, [NotNull] Func<IGraphic, IVisual> creator)
        {
            if (graphicType == null) throw new ArgumentNullException("graphicType");
            if (creator == null) throw new ArgumentNullException("creator");
            // Dictionary.Add throws ArgumentException if a creator is already registered for the
            // same type.
            _creators.Add(graphicType, creator);
        }

        public DefaultVisualFactory()
        {
            _creators = new Dictionary<Type, Func<IGraphic, IVisual>>();
        }
    }
}
