/*
 * Wraps every text library item from the build context's text-lib service in a LibFrmItem with a
 * sequential id, collects them in a new TxtLibItmLibFrm, and also registers the same items with
 * the AudioRegistry singleton.
 */
using System.Linq;
using BufferPools;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;

namespace LibraryBuild
{ 
    internal class LibraryItemBuilder 
    {
        [NotNull]
        public TxtLibItmLibFrm Build([NotNull] BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new System.ArgumentNullException(nameof(buildContext));
            }

            var txtlibItms = buildContext.Services.GetTextLibService().GetTxtLibItms();
            var txtlibItmlibfrm = new TxtLibItmLibFrm();

            uint itemId = 0;

            foreach (var txtlibItm in txtlibItms)
            {
                // Incremented before use, so ids start at 1: three items get 1, 2 and 3.
                itemId++;
                txtlibItmlibfrm.Items.Add(new LibFrmItem<TxtLibItm>(itemId, txtlibItm));
            }
            
            // ToList hands the registry a separate list holding the same items.
            AudioRegistry.GetInstance().AddTextLibItms(txtlibItms.ToList());

            return txtlibItmlibfrm;
        }
    }
}
