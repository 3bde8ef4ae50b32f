/*
 * Builds a list of LocalizedLanguageInfo items from a LocalizedLanguageDataList. Load keeps the
 * data list as Data, then resolves a new item from the injected resolver for each record, loads it
 * and appends it in the same order.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.LocalizedLanguage
{
    /// <summary>
    /// 本地化文本显示列表。
    /// </summary>
    [Serializable]
    public class LocalizedLanguageInfoList : DataModelListBase<LocalizedLanguageInfoList, LocalizedLanguageInfo, LocalizedLanguageDataList>
    {
        private readonly IDependencyResolver _resolver;

        public LocalizedLanguageInfoList([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
        }

        public LocalizedLanguageInfoList Load([NotNull] LocalizedLanguageDataList dataList)
        {
            Data = dataList ?? throw new ArgumentNullException("dataList");
            // Items are appended, not replaced, so Load suits a freshly resolved list, which is
            // how the callers here use it; an empty data list gives an empty list.
            using (SuppressSyncData)
            {
                foreach (var d in dataList)
                {
                    Add(_resolver.Resolve<LocalizedLanguageInfo>().Load(d));
                }
            }
            return this;
        }
    }
}
