/*
 * Keeps a per-project map from a component key to the ID of the graph used as its default, stored
 * as XML under the project's Settings folder. The constructor loads the stored XML once, or starts
 * from an empty map when none exists. Lookups and updates then work on that in-memory DTO, and
 * nothing reaches disk until Save is called. The DTO classes below are data-contract shapes for
 * this map and for the keyboard edit-window defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using FenviDor.Hmi;
using static FenviDor.Hmi.IdentifierConstraint;
using FenviDor.Utility;

namespace FenviDor.Components.Parts
{
    public class DefaultGraphSettings : IDefaultGraphSettings
    {
        public DefaultGraphSettings(string projectDir)
        {
            // The settings always live at Settings\DefaultGraphSettings.xml under the given
            // project directory.
            _settingsFileName = Path.Combine(projectDir, @"Settings\DefaultGraphSettings.xml");
            _settings = ReadFromFile(_settingsFileName);
        }

        public Guid GetDefaultGraphId(string componentKey)
        {
            // An unknown key gives Guid.Empty instead of throwing, so callers read Empty as "no
            // default set".
            if (!_settings.Ids.ContainsKey(componentKey))
            {
                return Guid.Empty;
            }
            return _settings.Ids[componentKey];
        }

        public void SetAsDefaultGraph(string componentKey, Guid id)
        {
            // The id is checked before the map is touched, so an id that fails the check leaves
            // the map unchanged.
            GraphLibrary.CheckIdArgument(id, "id");
            var values = _settings.Ids;
            // Overwrites an existing entry or adds a new one. Keys use the dictionary's default
            // comparison, which is case-sensitive and ordinal.
            if (values.ContainsKey(componentKey))
            {
                values[componentKey] = id;
            }
            else
            {
                values.Add(componentKey, id);
            }
        }

        public void Save()
        {
            // Writes the whole map back to the path this instance was constructed with.
            DataContractSerializerHelper.SaveDto( _settings, _settingsFileName);
        }

        private static DefaultGraphSettingsDto ReadFromFile(string fileName)
        {
            if (File.Exists(fileName))
            {
               return DataContractSerializerHelper.LoadDto<DefaultGraphSettingsDto>(fileName);
            }
            return new DefaultGraphSettingsDto
            {
                Ids = new Dictionary<string, Guid>()
            };
        }

        private readonly DefaultGraphSettingsDto _settings;
        private readonly string _settingsFileName;
    }

    /// <summary>
    /// The default graph settings data transfer objects
    /// </summary>
    [DataContract(Name = "DefaultGraphSettings",Namespace = "http://schemas.torvoto.example/fs/settings/defaultgraph")]
    public class DefaultGraphSettingsDto
    {
        /// <summary>
        /// EmitDefaultValue = false leaves the element out when Ids is null.
        /// </summary>
        [DataMember(Name = "Ids", EmitDefaultValue = false)]
        public Dictionary<string, Guid> Ids { get; set; }
    }


    /// <summary>
    /// The default keyboard settings data transfer objects
    /// </summary>
    [DataContract(Name = "DefaultKeyboardSettings",Namespace = "http://schemas.torvoto.example/fs/settings/defaultkeyboard")]
    public class DefaultKeyboardSettingsDto
    {
        /// <summary>
        /// 数字输入窗口图形ID。
        /// </summary>
        [DataMember(Name = "NumberEditWindowId", EmitDefaultValue = false)]
        public Guid NumberEditWindowId { get; set; }

        /// <summary>
        /// 文字输入窗口图形ID。
        /// </summary>
        [DataMember(Name = "TextEditWindowId", EmitDefaultValue = false)]
        public Guid TextEditWindowId { get; set; }
    }

}
