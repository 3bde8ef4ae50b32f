using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.ServiceProcess;
using System.IO;
using System.Xml.Serialization;

namespace FSPatchUpdateD
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // Only this one service type is registered, so the process does nothing when run
            // outside the Service Control Manager.
            ServiceBase.Run(new ServiceBase[] { new FSPatchUpdateDService() });
        }
    }

    /// <summary>
    /// 补丁信息
    /// </summary>
    public class PatchOnlineInfo
    {
        /// <summary>
        /// Fields use lower-case names, which serializers match case-sensitively against the online
        /// offer's keys.
        /// </summary>
        public string versionNo { get; set; }
        public string downloadUrl { get; set; }
        public string md5 { get; set; }
        /// <summary>
        /// 更新内容
        /// </summary>
        public string releaseNote { get; set; }
    }

    /// <summary>
    /// 固件信息
    /// </summary>
    public class FirmwareInfo
    {
        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 更新完成后 版本号
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 更新完成后 文件MD5
        /// </summary>
        public string MD5 { get; set; }
        /// <summary>
        /// 更新前 版本号
        /// </summary>
        public string OriginalVersion { get; set; }
    }

    /// <summary>
    /// 补丁属性信息
    /// </summary>
    public class PatchData
    {
        public string PatchVersion { get; set; }
        public string FSMinVersion { get; set; }
        /// <summary>
        /// Each file entry deserializes through BaseModelInfo, so its element names come from that
        /// class's XmlElement attributes.
        /// </summary>
        public BaseModelInfo[] FileDetail { get; set; }
    }

    /// <summary>
    /// 补丁文件信息
    /// </summary>
    public class BaseModelInfo
    {
        /// <summary>
        /// The XmlElement names here, not the property names, must match the tags in patch XML, so
        /// the on-disk format stays as is even if properties are renamed.
        /// </summary>
        [XmlElement(ElementName = "File")]
        public string RelateFilePath { get; set; }
        [XmlElement(ElementName = "MD5")]
        public string MD5 { get; set; }
        /// <summary>
        /// Oper is serialized as an element named "Oper", so renaming the property leaves the XML
        /// unchanged, but changing ElementName breaks existing patch files.
        /// </summary>
        [XmlElement(ElementName = "Oper")]
        public string Oper { get; set; }
    }

    /// <summary>
    /// 补丁升级记录文件
    /// </summary>
    public class PatchUpgradeRecord
    {
        /// <summary>
        /// 文件原始MD5
        /// </summary>
        public string OriginalFileMd5 { get; set; }
        /// <summary>
        /// 现补丁版本
        /// </summary>
        public string NowPatchVersion { get; set; }
        /// <summary>
        /// 将要更新的文件名称
        /// </summary>
        public string UpdateFileName { get; set; }
        /// <summary>
        /// 更新文件详情(版本号/时间/MD5)
        /// </summary>
        public List<TimeAndVersion> UpdateFileDetail { get; set; } = new List<TimeAndVersion>();
    }

    /// <summary>
    /// One entry per execution against a file, appended to a PatchUpgradeRecord's history list.
    /// </summary>
    public class TimeAndVersion
    {
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime { get; set; }
        /// <summary>
        /// 本次执行MD5
        /// </summary>
        public string UpdateMd5 { get; set; }

        /// <summary>
        /// 补丁版本
        /// </summary>
        public string PatchVersion { get; set; }
        /// <summary>
        /// 固件版本
        /// </summary>
        public string FSVersion { get; set; }

        /// <summary>
        /// 操作
        /// </summary>
        public string Operation { get; set; }
    }

    /// <summary>
    /// Pairs a patch version with its log text, one entry per patch.
    /// </summary>
    public  class FSPatchUpdateLog
    {
        public string PatchVersion { get; set; }
        public string PatchLog { get; set; }
    }
}
