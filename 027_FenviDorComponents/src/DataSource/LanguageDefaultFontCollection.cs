/*
 * A CSLA name/value list that maps each project language's SN to its default FontInfo. The value
 * is a font object, not a display string, and the entries follow the project's language order.
 */
using System.Linq;
using Csla;
using FenviDor.Models.HMI;
using FenviDor.Project;
using ICSharpCode.SharpDevelop;

namespace FenviDor.Components.DataSource
{
    public class LanguageDefaultFontCollection : NameValueListBase<int, FontInfo>
    {
        private LanguageDefaultFontCollection()
        {
        }

        public static LanguageDefaultFontCollection Fetch()
        {
            return DataPortal.Fetch<LanguageDefaultFontCollection>();
        }

        public void DataPortal_Fetch()
        {
            Items.AddRange(FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo
                .LanguageInfos.Select(x => new NameValuePair(x.SN, x.FontInfo)));
        }
    }
}
