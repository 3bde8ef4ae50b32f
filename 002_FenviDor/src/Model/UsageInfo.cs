/*
 * A usage statistics record for JSON. Its properties are written under the short keys "1" to "5"
 * instead of their names, and ProjectName is left out of the JSON entirely. Both count
 * dictionaries start empty in the constructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FenviDor.Model
{
#pragma warning disable 1591

    public class UsageInfo
    {
        /// <summary>
        ///     项目名称
        /// </summary>
        [JsonIgnore]
        public string ProjectName { get; set; }

        /// <summary>
        /// Existing JSON maps back to these properties only while the keys stay the same, so
        /// changing a PropertyName value changes the format.
        /// </summary>
        [JsonProperty(PropertyName = "1")]
        public int PId { get; set; }   

        [JsonProperty(PropertyName = "2")]
        public string DriverIds { get; set; }

        [JsonProperty(PropertyName = "3")]
        public Dictionary<int,int> ControlCount { get; set; }

        [JsonProperty(PropertyName = "4")]
        public uint FeatureFlag { get; set; }

        [JsonProperty(PropertyName = "5")]
        public Dictionary<int,int> ResourceCount { get; set; }
        /// <summary>
        ///     构造函数
        /// </summary>
        public UsageInfo()
        {
            ControlCount = new Dictionary<int, int>();
            ResourceCount = new Dictionary<int, int>();
        }
    }
#pragma warning restore 1591
}
