/*
 * Base for top-level graphic containers that can be written to a stream and loaded from or saved
 * to a root DTO. Save(Stream) sets the protected SavingToStream flag while the derived
 * SaveToStream runs, but SaveTo calls SaveToStream without setting it. The root view XAML element
 * is placed in the custom presentation namespace, which is also declared under the fsSharps
 * prefix, and the WPF presentation namespace is declared as the default.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Csla;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
    [Serializable]
    public abstract class RootGraphicContainerBase<T> : GraphicContainerBase<T>, IStreamSavable
        where T : RootGraphicContainerBase<T>
    {
        /// <summary>
        /// Excluded from serialization and undo, so it reflects only the save call that is running.
        /// </summary>
        [NonSerialized, NotUndoable]
        protected bool SavingToStream;

        protected abstract void SaveToStream(Stream stream);

        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.hmi.example/xaml/presentation") + ViewType.Name,
                                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.hmi.example/xaml/presentation"),
                                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                );
        }

        public void Save(Stream stream)
        {
            SavingToStream = true;
            SaveToStream(stream);
            SavingToStream = false;
        }

        public void SaveTo(Stream stream)
        {
            SaveToStream(stream);
        }

        protected void Child_Fetch([NotNull]RootGraphicsContainerBaseDto rootGraphicsContainerBaseDto)
        {
            if (rootGraphicsContainerBaseDto == null)
                throw new ArgumentNullException("rootGraphicsContainerBaseDto");

            using (BypassPropertyChecks)
            {
            }
            // The DTO is checked before the base fetch reads it.
            base.Child_Fetch(rootGraphicsContainerBaseDto);
        }

        public void Save([NotNull]RootGraphicsContainerBaseDto rootGraphicsContainerBaseDto)
        {
            if (rootGraphicsContainerBaseDto == null)
                throw new ArgumentNullException("rootGraphicsContainerBaseDto");

            base.Save(rootGraphicsContainerBaseDto);
        }
    }
}
