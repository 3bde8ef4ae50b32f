/*
 * Builds a TextLib from the text provider's library items and numbers the entries in enumeration
 * order.
 */
using System;
using Torvoto.Annotations;
using System.Collections.Generic;
using Dtos = FenviDor.Dtos;

namespace TextLibrary
{
    internal class TextLibraryBuilder
    {
        /// <summary>
        /// Creates a new model that should be compiled.
        /// </summary>
        [NotNull]
        public Dtos.TextLib Build([NotNull]ServiceContext buildContext)
        {
            IEnumerable<LocalizedTextSet> items;
            Dtos.TextLib content;
            int index;
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            var textProvider = buildContext.Services.TextProvider;
            items = textProvider.GetTxtLibItms();
            // Items are fetched before Freeze is called, so they are enumerated after the provider
            // is frozen.
            textProvider.Freeze();
            content = new Dtos.TextLib();
            index = 0;

            foreach (var item in items)
            {
                // Keys are one-based: with three items the keys are 1, 2 and 3, unlike the
                // zero-based address library.
                content.GetEntries().Add(new PointEntry<LocalizedTextSet>(Convert.ToUInt32(index + 1), item));
                index++;
            }
            return content;
        }
    }
}
