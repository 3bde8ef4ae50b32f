/*
 * A base for root graphic containers that can write themselves to a stream and build the root XAML
 * element for their view. Save(Stream) sets SavingToStream around the subclass's SaveToStream, so
 * derived code can tell that a stream save is under way. SaveTo runs the same write without
 * touching the flag. The DTO fetch and save reject null and then hand off to the base class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Xml.Linq;
using Csla;
using Csla.Core;

namespace FenviDor.GraphicsDesign
{
    [Serializable]
    public abstract class RootGraphicContainerBase<T> : GraphicContainerBase<T>, IStreamSavable
        where T : RootGraphicContainerBase<T>
    {
        /// <summary>
        /// This field is excluded from serialization and from undo snapshots, and only Save(Stream)
        /// changes it.
        /// </summary>
        [NonSerialized, NotUndoable]
        protected bool SavingToStream;

        protected abstract void SaveToStream(Stream stream);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override XElement GetViewXamlNode()
        {
            var fsNsSharps = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");
            // The element is named after ViewType.Name in the custom namespace. That namespace is
            // bound to the fsSharps prefix, and the WPF presentation namespace is the default
            // namespace.
            return new XElement(
                fsNsSharps + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Save(Stream stream)
        {
            // There is no try/finally here, so if SaveToStream throws, SavingToStream stays true.
            SavingToStream = true;
            SaveToStream(stream);
            SavingToStream = false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveTo(Stream stream)
        {
            // This runs the same write as Save(Stream), but SavingToStream keeps whatever value it
            // already had.
            SaveToStream(stream);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Child_Fetch(RootGraphicsContainerBaseDto rootGraphicsContainerBaseDto)
        {
            if (rootGraphicsContainerBaseDto == null) throw new ArgumentNullException("rootGraphicsContainerBaseDto");
            using (BypassPropertyChecks)
            {
            }
            base.Child_Fetch(rootGraphicsContainerBaseDto);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Save(RootGraphicsContainerBaseDto rootGraphicsContainerBaseDto)
        {
            if (rootGraphicsContainerBaseDto == null) throw new ArgumentNullException("rootGraphicsContainerBaseDto");
            // The null check runs first, so the base save never receives a null DTO.
            base.Save(rootGraphicsContainerBaseDto);
        }
    }
}
