/*
 * Represents one macro: its identity, names, description, type, source code, rebuild flag and a
 * list of MacroAddressModel entries. Load reads a file through DataContractSerializerHelper into a
 * MacroInfoDto, and LoadCore then copies it field by field. Save reverses this and stamps the DTO
 * with version 1. ParallelLoadMacros loads every macro file of a project concurrently, and
 * AddressDefinitions presents the address list through the IMacroAddressDefinition interface.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto;
using FenviDor.Hmi.Macro;
using FenviDor.Macro;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.Macro
{
    [Serializable]
    public class MacroModel : ModelBaseModel, IMacroModel
    {
        public Guid UniqueId { get; set; }

        public string Name
        {
            get; set;
        }

        public string NameWithSuffix
        {
            get; set;
        }

        public string Description
        {
            get; set;
        }

        public MacroType MacroType { get; set; }

        public List<MacroAddressModel> AddressCollection { get; set; }

        #region IMacroModel Members

        public IList<IMacroAddressDefinition> AddressDefinitions
        {
            get
            {
                // Each access builds a new list, so adding or removing items through the returned
                // IList leaves AddressCollection unchanged. A null AddressCollection makes Select
                // throw ArgumentNullException.
                return
                    AddressCollection.Select(t => (IMacroAddressDefinition)t).ToList();
            }
        }

        public string SourceCode { get; set; }

        public bool NeedRebuild { get; set; }

        #endregion

        public string FileName { get; private set; }

        [NotNull]
        public static MacroModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            var macroModel = DataContractSerializerHelper.LoadDto<MacroInfoDto>(fileName);
            var result = Load(macroModel);
            // FileName is set only on this path; a model created any other way keeps it null.
            result.FileName = fileName;
            return result;
        }

        [NotNull]
        private static MacroModel Load(MacroInfoDto macroInfoDto)
        {
            if (macroInfoDto == null)
            {
                throw new ArgumentNullException("macroInfoDto");
            }

            var result = new MacroModel();
            result.LoadCore(macroInfoDto);
            return result;
        }

        #region Load

        private void LoadCore(MacroInfoDto macroInfoDto)
        {
            // DTOs below version 1 carry no macro type, so they are treated as common macros.
            if (macroInfoDto.Version < 1)
            {
                // 老版本的DTO里面macro没有MacroType信息
                macroInfoDto.MacroType = MacroTypeDto.CommonMacro;
            }

            UniqueId = macroInfoDto.UniqueId;
            Name = macroInfoDto.Name;
            NameWithSuffix = macroInfoDto.NameWithSuffix;
            Description = macroInfoDto.Description;
            // A null address list in the DTO leaves AddressCollection null. Save keeps it null,
            // while ResetReferenceCount and AddressDefinitions would throw on it.
            if (macroInfoDto.AddressCollection != null)
            {
                AddressCollection = macroInfoDto.AddressCollection.Select(MacroAddressModel.Load).ToList();
            }
            SourceCode = macroInfoDto.SourceCode;
            NeedRebuild = macroInfoDto.NeedRebuild;
            // MacroType is converted last, after the version check above may already have replaced
            // the DTO value.
            MacroType = macroInfoDto.MacroType.FromDto();
        }

        #endregion

        #region Save

        [NotNull]
        public MacroInfoDto Save()
        {
            var result = new MacroInfoDto
            {
                UniqueId = UniqueId,
                Name = Name,
                NameWithSuffix = NameWithSuffix,
                Description = Description,
                MacroType = MacroType.ToDto(),
            };
            if (AddressCollection != null)
            {
                // Each address becomes its own new DTO through MacroAddressModel.Save.
                result.AddressCollection = AddressCollection.Select(t => t.Save()).ToList();
            }
            result.SourceCode = SourceCode;
            result.NeedRebuild = NeedRebuild;
            // 直接调用DataContractSerializerHelper.SaveDto时并未传递Version，直接new的DTO也既是现在的版本，所以需要设定为现在的版本
            result.Version = 1;
            return result;
        }

        #endregion

        public void ResetReferenceCount()
        {
            // Sets every entry's ReferenceCount to zero in place; the entries themselves are kept.
            foreach (var macroAddressModel in AddressCollection)
            {
                macroAddressModel.ReferenceCount = 0;
            }
        }


        /// <summary>
        /// 并行加载一个项目里面的macro。
        /// </summary>
        [NotNull]
        public static IEnumerable<MacroModel> ParallelLoadMacros([NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }
            // Parallel.ForEach enqueues from several threads at once, which is why a
            // ConcurrentQueue is used. The result follows completion order, not the order of the
            // file list.
            var result = new ConcurrentQueue<MacroModel>();
            Parallel.ForEach(HmiPathManager.Macro.GetMacroFileNames(projectDirectory), fileName =>
            {
                // If any Load throws, Parallel.ForEach collects the exceptions into an
                // AggregateException, and this method throws it.
                result.Enqueue(Load(fileName));
            });
            return result;
        }

        public void Save(string fileName)
        {
            // Writes to a plain string path and, unlike Load, does not record a FileName.
            var dto = Save();
            DataContractSerializerHelper.SaveDto(dto, fileName);
        }
    }
}
