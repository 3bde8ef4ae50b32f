/*
 * Keeps the list of file extension names a file browser accepts, as a CSLA child list whose items
 * each carry one name. The list is created empty or filled from DTOs in order, and Save appends
 * one new DTO per item. Each item's rule adds an error when its trimmed name is empty or longer
 * than eight characters.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.FileBrowserPart {
    [Serializable]
    public class FileExtensionNameCollection : XmlModelList<FileExtensionNameCollection, FileExtensionNameItem> {
        private FileExtensionNameCollection() {
        }

        /// <summary>
        /// This adds an item with the empty default name. Because Child_Create runs the rules, the
        /// new item fails the empty-name rule at once and stays invalid until it is filled in.
        /// </summary>
        public void AddFileExtensionNameItem() {
            Add(FileExtensionNameItem.CreateAsChild());
        }

        public void AddFileExtensionNameItem(string extensionName) {
            Add(FileExtensionNameItem.CreateAsChild(extensionName));
        }

        [NotNull]
        public static FileExtensionNameCollection CreateAsChild() {
            return DataPortal.CreateChild<FileExtensionNameCollection>();
        }

        [NotNull]
        public static FileExtensionNameCollection FetchAsChild([NotNull] IEnumerable<FileExtensionNameItemDto> fileExtensionNameItemDtoList) {
            return DataPortal.FetchChild<FileExtensionNameCollection>(fileExtensionNameItemDtoList);
        }

        [UsedImplicitly]
        private void Child_Fetch([NotNull] IEnumerable<FileExtensionNameItemDto> fileExtensionNameItemDtoList) {
            if (fileExtensionNameItemDtoList == null) throw new ArgumentNullException(nameof(fileExtensionNameItemDtoList));

            // Items are added in the order the DTO sequence yields them, after a null check on the
            // sequence itself.
            foreach (var item in fileExtensionNameItemDtoList) {
                Add(FileExtensionNameItem.FetchAsChild(item));
            }
        }

        public void Save([NotNull] ICollection<FileExtensionNameItemDto> fileExtensionNameItemDtoList) {
            if (fileExtensionNameItemDtoList == null) throw new ArgumentNullException(nameof(fileExtensionNameItemDtoList));

            // Each item gets a fresh DTO that is appended in list order, and entries already in
            // the target are kept.
            foreach (var item in this) {
                var dto = new FileExtensionNameItemDto();
                item.Save(dto);
                fileExtensionNameItemDtoList.Add(dto);
            }
        }
    }

    [Serializable]
    public class FileExtensionNameItem : XmlModelBase<FileExtensionNameItem> {
        public static readonly PropertyInfo<string> ExtensionNameProperty =
            RegisterProperty<string>(c => c.ExtensionName);

        public string ExtensionName {
            get { return GetProperty(ExtensionNameProperty); }
            set { SetProperty(ExtensionNameProperty, value); }
        }

        #region Validate

        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            // Both checks use the trimmed name. For example, " fspkg " trims to five characters
            // and passes, "*" passes, a name of only spaces trims to empty and fails, and a
            // nine-character name fails the length check. No single name can break both checks.
            BusinessRules.AddRule(new Lambda(ExtensionNameProperty, c => {
                var info = c.Target as FileExtensionNameItem;
                if (info == null) throw new ArgumentNullException(nameof(info));

                if (string.IsNullOrEmpty(info.ExtensionName.Trim())) {
                    c.AddErrorResult(ExtensionNameProperty,
                        StringParser.Parse("${res:FileBrowser.FileExtensionName.IsNullorEmpty}"));
                }
                if (info.ExtensionName.Trim().Length > 8) {
                    c.AddErrorResult(ExtensionNameProperty,
                        StringParser.Parse("${res:FileBrowser.FileExtensionName.LengthOutRange}"));
                }
            }));
        }

        #endregion

        #region cycle handler

        [NotNull]
        public static FileExtensionNameItem CreateAsChild([NotNull] string extensionName = "") {
            // A null name is rejected here; the empty string is the default and is allowed in, and
            // the rule then flags it as an error.
            if (extensionName == null) throw new ArgumentNullException(nameof(extensionName));

            return DataPortal.CreateChild<FileExtensionNameItem>(extensionName);
        }

        [UsedImplicitly]
        private void Child_Create(string extensionName) {
            ExtensionName = extensionName;
            BusinessRules.CheckRules(ExtensionNameProperty);
        }

        [NotNull]
        public static FileExtensionNameItem FetchAsChild([NotNull] FileExtensionNameItemDto fileExtensionNameItemDto) {
            if (fileExtensionNameItemDto == null) throw new ArgumentNullException(nameof(fileExtensionNameItemDto));

            return DataPortal.FetchChild<FileExtensionNameItem>(fileExtensionNameItemDto);
        }

        [UsedImplicitly]
        private void Child_Fetch([NotNull] FileExtensionNameItemDto fileExtensionNameItemDto) {
            if (fileExtensionNameItemDto == null) throw new ArgumentNullException(nameof(fileExtensionNameItemDto));

            // Stored names are loaded with checks bypassed, so no rule runs on fetch and an
            // out-of-range stored name shows no error until its rules are checked again.
            using (BypassPropertyChecks) {
                ExtensionName = fileExtensionNameItemDto.ExtensionName;
            }
        }

        public void Save([NotNull] FileExtensionNameItemDto fileExtensionNameItemDto) {
            if (fileExtensionNameItemDto == null) throw new ArgumentNullException(nameof(fileExtensionNameItemDto));

            fileExtensionNameItemDto.ExtensionName = ExtensionName;
        }

        #endregion
    }
}
