/*
 * Models one macro: its identity, name, description, address list, source code, rebuild flag and
 * type, stored as one file per macro. A macro is created new, either empty or from a DTO, or
 * fetched from a file. Each path fills the properties, through LoadFromDto when a DTO exists. Save
 * turns the object back into a DTO through SaveToDto. Names are checked by a rule that consults
 * the parent MacroCollection for duplicates. A name change updates NameWithSuffix and signals a
 * location change. The file name and both binary names derive from UniqueId alone, so renaming
 * never moves a file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;

namespace FenviDor.Macro
{
    [Serializable]
    public class MacroInfo : XmlFileModelBase<MacroInfo>, ILocationDescriptor, IMacroModel
    {
        public static readonly PropertyInfo<Guid> UniqueIdProperty =
                  RegisterProperty<Guid>(c => c.UniqueId);

        public Guid UniqueId
        {
            get { return GetProperty(UniqueIdProperty); }
            set
            {
                SetProperty(UniqueIdProperty, value);
            }
        }

        public static readonly PropertyInfo<string> NameProperty =
                  RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get
            {
                return GetProperty(NameProperty);
            }
            set
            {
                SetProperty(NameProperty, value);
            }
        }

        /// <summary>
        /// Builds a new list on each call, so edits to it do not reach AddressCollection. An entry
        /// that does not implement IMacroAddressDefinition shows up as null.
        /// </summary>
        public IList<IMacroAddressDefinition> AddressDefinitions
        {
            get
            {
                return AddressCollection.Select(t => t as IMacroAddressDefinition).ToList();
            }
        }

        public static readonly PropertyInfo<string> NameWithSuffixProperty =
                  RegisterProperty<string>(c => c.NameWithSuffix);

        public string NameWithSuffix
        {
            get
            {
                return GetProperty(NameWithSuffixProperty);
            }
            set
            {
                SetProperty(NameWithSuffixProperty, value);
            }
        }

        public static readonly PropertyInfo<string> DescriptionProperty =
                  RegisterProperty<string>(c => c.Description);

        public string Description
        {
            get
            {
                return GetProperty(DescriptionProperty);
            }
            set
            {
                SetProperty(DescriptionProperty, value);
            }
        }

        public static readonly PropertyInfo<MacroAddressCollection> AddressCollectionProperty =
                  RegisterProperty<MacroAddressCollection>(c => c.AddressCollection);

        public MacroAddressCollection AddressCollection
        {
            get
            {
                return GetProperty(AddressCollectionProperty);
            }
            set
            {
                SetProperty(AddressCollectionProperty, value);
            }
        }

        public static readonly PropertyInfo<string> SourceCodeProperty =
                  RegisterProperty<string>(c => c.SourceCode);

        public string SourceCode
        {
            get
            {
                return GetProperty(SourceCodeProperty);
            }
            set
            {
                SetProperty(SourceCodeProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> NeedRebuildProperty =
                  RegisterProperty<bool>(c => c.NeedRebuild);

        public bool NeedRebuild
        {
            get
            {
                return GetProperty(NeedRebuildProperty);
            }
            set
            {
                SetProperty(NeedRebuildProperty, value);
            }
        }

        public static readonly PropertyInfo<MacroType> MacroTypeProperty =
                  RegisterProperty<MacroType>(c => c.MacroType);

        public MacroType MacroType
        {
            get
            {
                return GetProperty(MacroTypeProperty);
            }

            set
            {
                SetProperty(MacroTypeProperty, value);
            }
        }
        #region ctor

        private MacroInfo()
        {
        }

        public static MacroInfo CreateAsChild()
        {
            return DataPortal.CreateChild<MacroInfo>();
        }

        public static MacroInfo CreateAsChild([NotNull] MacroInfoDto macroInfoDto)
        {
            if (macroInfoDto == null)
                throw new ArgumentNullException("macroInfoDto");
            return DataPortal.CreateChild<MacroInfo>(macroInfoDto);
        }

        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks the assignments skip rule and authorization checks, so a
            // new macro gets a fresh Guid and an empty address list without triggering the name
            // rule.
            using (BypassPropertyChecks)
            {
                UniqueId = Guid.NewGuid(); //生成新的ID
                AddressCollection = MacroAddressCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        [UsedImplicitly]
        [Obfuscation(Exclude = true, Feature = "renaming")]
        private void Child_Create([NotNull] MacroInfoDto macroInfoDto)
        {
            // isCreate true makes the addresses new children instead of fetched ones, so the whole
            // macro is treated as unsaved.
            LoadFromDto(macroInfoDto, true);
            OnFetched();

            base.Child_Create();
        }

        /// <summary>
        /// The path is fixed only at first insert, as
        /// &lt;project&gt;\&lt;MacroRelativeDir&gt;\&lt;UniqueId&gt;&lt;extension&gt;. The file
        /// name therefore follows the Guid, never the display name.
        /// </summary>
        protected override void Child_Insert()
        {
            //定义新的存储文件路径
            FileName = GetFileName();
            base.Child_Insert();
        }
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddNameRule();
        }

        private void AddNameRule()
        {
            // Checks run in order. An empty name or a duplicate stops further checks. An illegal
            // character adds an error but still lets the length check run, so both messages can
            // appear.
            var rule = new Lambda(NameProperty, t =>
            {
                var target = (MacroInfo)t.Target;
                //不能为空
                if (target.Name == string.Empty)
                {
                    t.AddErrorResult(StringParser.Parse("${res:HMI_Macro_NameCanNotNull}"));
                    return;
                }
                // The duplicate check only runs once the macro sits in a MacroCollection. A
                // detached macro passes it.
                if (target.Parent != null && ((MacroCollection)target.Parent).MacroNameExist(target))
                {
                    t.AddErrorResult(StringParser.Parse("${res:HMI_Macro_NameDisplay}") + target.Name +
                                     StringParser.Parse("${res:HMI_Macro_NameHasExisted}"));
                    return;
                }
                //Name是否含有非法字符
                if (!Path.GetInvalidFileNameChars().All(i => !target.Name.Contains(i)))
                {
                    // Characters that Path.GetInvalidFileNameChars lists cannot appear in a file
                    // name on this system.
                    t.AddErrorResult(StringParser.Parse("${res:HMI_Macro_IllegalName}"));
                }
                //Name长度是否超越最大路径限制
                string currentLocation = AppService.Invoke<string>("GetCurrentProjectLocation",
                    new object[] { });
                // The length limit uses the folder under the current project location, taken from
                // AppService, not the collection's ProjectLocation.
                string macroDir = Path.Combine(currentLocation, Const.MacroRelativeDir);
                string fileSuffix = Const.MacroFileExtension;
                // The limit is the smaller of two values: the full-path limit minus the folder and
                // extension lengths, and the file-name limit minus the extension. For example,
                // with 260 for the path, 255 for the name, a 4-character extension and a
                // 40-character folder, the result is min(216, 251) = 216.
                int maxLen = Math.Min(Const.MaxPath - fileSuffix.Length - macroDir.Length, Const.MaxFileName - fileSuffix.Length);
                // Uses >=, so the name must be strictly shorter than maxLen. In the example above,
                // 215 characters pass and 216 fail.
                if (target.Name.Length >= maxLen)
                {
                    t.AddErrorResult(StringParser.Parse("${res:HMI_Macro_NameMaxLength}") + maxLen
                                     + StringParser.Parse("${res:HMI_Macro_NameMaxLengthCharacters}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Both binary names come from UniqueId only, so renaming a macro leaves its compiled
        /// output names unchanged.
        /// </summary>
        public string Win32BinaryFileName
        {
            get
            {
                return MacroCompiler.GetWin32BinaryFileName(UniqueId);
            }
        }

        public string ArmBinaryFileName
        {
            get
            {
                return MacroCompiler.GetArmBinaryFileName(UniqueId);
            }
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            if (property == NameProperty)
            {
                // "Pump" gives "Pump.c". A name that already ends in ".c" leaves NameWithSuffix as
                // it was. Setting NameWithSuffix calls this method again, but with a different
                // property, so there is no loop.
                if (!Name.EndsWith(".c", StringComparison.Ordinal))
                {
                    NameWithSuffix = string.Format(CultureInfo.InvariantCulture, "{0}.c", Name);
                }

                // ILocationDescriptor.Location returns Name, so location listeners must hear about
                // every rename.
                OnPropertyChanged(LocationService.LocationPropertyName);
            }
        }

        #endregion
        #region ILocationDescriptor

        string ILocationDescriptor.Location
        {
            get { return Name; }
        }

        #endregion
        #region IMacroModel

        string IMacroModel.FileName
        {
            get { return base.FileName; }
        }

        #endregion
        #region public Method
        private void LoadFromDto(MacroInfoDto macroInfoDto, bool isCreate = false)
        {
            if (macroInfoDto == null)
                throw new ArgumentNullException("macroInfoDto");
            //2012 4/20/初始化类型录入后，从旧版本中读到的宏类型确定为BoardMacro
            if (macroInfoDto.Version < Const.MacroModelMacroTypeIntroduced)
            {
                // DTOs older than the version that added the type load as CommonMacro. The passed
                // DTO is itself changed.
                macroInfoDto.MacroType = MacroTypeDto.CommonMacro;
            }

            using (BypassPropertyChecks)
            {
                UniqueId = macroInfoDto.UniqueId;
                Name = macroInfoDto.Name;
                NameWithSuffix = macroInfoDto.NameWithSuffix;
                Description = macroInfoDto.Description;

                // When the DTO has no addresses, AddressCollection keeps its current value and is
                // not replaced with an empty list.
                if (macroInfoDto.AddressCollection != null)
                {
                    AddressCollection = isCreate
                                            ? MacroAddressCollection.CreateAsChild(macroInfoDto.AddressCollection)
                                            : MacroAddressCollection.FetchAsChild(macroInfoDto.AddressCollection);
                }

                SourceCode = macroInfoDto.SourceCode;
                NeedRebuild = macroInfoDto.NeedRebuild;
                MacroType = MacroTypeExtension.FromDto(macroInfoDto.MacroType);
            }
        }

        /// <summary>
        /// The base fetch runs first with the file name, and then the DTO is read from that same
        /// file.
        /// </summary>
        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<MacroInfoDto>(fileName));
            OnFetched();
        }

        protected override void Save(string fileName)
        {
            var globaInfoDto = SaveToDto();
            DataContractSerializerHelper.SaveDto(globaInfoDto, fileName);
        }

        public MacroInfoDto SaveToDto()
        {
            MacroInfoDto macroInfoDto = new MacroInfoDto
            {
                UniqueId = UniqueId,
                Name = Name,
                NameWithSuffix = NameWithSuffix,
                Description = Description,
            };

            if (AddressCollection != null)
            {
                if (macroInfoDto.AddressCollection == null)
                {
                    macroInfoDto.AddressCollection = new List<MacroAddressInfoDto>(AddressCollection.Count);
                }

                AddressCollection.Save(macroInfoDto.AddressCollection);
            }

            macroInfoDto.SourceCode = SourceCode;
            macroInfoDto.NeedRebuild = NeedRebuild;
            macroInfoDto.MacroType = MacroTypeExtension.ToDto(MacroType);
            // Stamps the current version so that a reload keeps the stored type instead of forcing
            // CommonMacro.
            macroInfoDto.Version = Const.MacroModelMacroTypeIntroduced;
            return macroInfoDto;
        }

        private string GetFileName()
        {
            string projDir = AppService.Invoke<string>("GetCurrentProjectLocation", new object[] { });
            string macroDir = Path.Combine(projDir, Const.MacroRelativeDir); //宏文件目录
            // Uses the same folder and extension as the name rule's length check, so the limit
            // computed there applies to this path.
            string fileName = UniqueId.ToString() + Const.MacroFileExtension; //文件名
            return Path.Combine(macroDir, fileName); //路径+文件名，文件位置
        }

        public void ResetReferenceCount()
        {
            AddressCollection.ResetReferenceCount();
        }

        #endregion
    }
}
