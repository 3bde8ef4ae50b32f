using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.VariableTag;

namespace VariableTags
{
    /// <summary>
    /// The variable tags of the devices as the build numbers and exports them.
    /// </summary>
    internal interface IVariableTagService
    {
        void SetVariableTagsCache(Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> variableTagsCache);

        Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> GetVariableTagsCache();

        int GenerateVariableTagCsv(Guid deviceId, string filePath, AddressType addressType, int uiValFlag);

        int GetVariableTagIdByName(string name, Guid devId);

        void CacheTagNamesForIndexPosition(string name, Guid devId);

        int GetVariableTagCount(Guid devId);

        string GetTagPattern(Guid devId, string variableTagName, int indexPattern, Action<string> action);
    }
}
