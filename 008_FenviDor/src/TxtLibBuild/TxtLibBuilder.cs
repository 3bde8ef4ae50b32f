/*
 * Wraps each item from the text library service in a library form entry with a one-based key, then
 * saves the items as window metadata and returns the form.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using BuildContexts;
using WindowMetadata;

namespace TxtLibBuild
{
    internal class TxtLibBuilder
    {
        [NotNull]
        public TxtLibItmLibFrm Build([NotNull] IBuildContext buildContext)
        {
            if (buildContext == null) throw new ArgumentNullException("buildContext");

            var textLibrary = buildContext.Services.TextLibraryService().GetTxtLibItms();

            var txtLibItemLibFrm = new TxtLibItmLibFrm();

            // Incremented before use, so keys start at 1: the third item gets key 3, and an empty
            // library yields an empty form.
            var offset = 0;
            foreach (var textItem in textLibrary)
            {
                //Nie chce mieć zero w harmonogramie, a tak w engine rozpoczyna od zera.
                offset++;
                txtLibItemLibFrm.Items.Add(new LibFrmItem<TxtLibItm>(Convert.ToUInt32(offset), textItem));
            }

            WindowMetadataManager.GetInstance().SaveLibTxtMetadata(textLibrary.ToList());
            return txtLibItemLibFrm;
        }
    }
}
