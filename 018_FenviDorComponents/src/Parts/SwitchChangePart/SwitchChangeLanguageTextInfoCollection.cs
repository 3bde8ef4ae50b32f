/*
 * Holds the per-language text entries of a switch-change part and converts them to and from DTO
 * lists. Entries are loaded one by one through the entry's fetch factory and saved by appending
 * one new DTO per entry. New entries can be built from a language configuration item.
 * TryGetItemById creates and adds an entry when none exists for the requested language number.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [Serializable]
    public class SwitchChangeLanguageTextInfoCollection : XmlModelList<SwitchChangeLanguageTextInfoCollection, SwitchChangeLanguageTextInfo>
    {

        /// <summary>
        /// Private constructor, so instances come from the factory methods.
        /// </summary>
        private SwitchChangeLanguageTextInfoCollection() { }

        #region Factory Methods

        public static SwitchChangeLanguageTextInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<SwitchChangeLanguageTextInfoCollection>();
        }

        public static SwitchChangeLanguageTextInfoCollection FetchAsChild(IEnumerable<SwitchChangeLanguageTextInfoDto> switchChangeLanguageTextInfoDtoList)
        {
            return DataPortal.FetchChild<SwitchChangeLanguageTextInfoCollection>(switchChangeLanguageTextInfoDtoList);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(IEnumerable<SwitchChangeLanguageTextInfoDto> switchChangeLanguageTextInfoDtoList)
        {
            if (switchChangeLanguageTextInfoDtoList == null)
            {
                throw new ArgumentNullException("switchChangeLanguageTextInfoDtoList");
            }
            // Entries keep the order of the DTO sequence. An empty sequence gives an empty
            // collection.
            foreach (var d in switchChangeLanguageTextInfoDtoList)
            {
                Add(SwitchChangeLanguageTextInfo.FetchAsChild(d));
            }
        }

        public void Save(ICollection<SwitchChangeLanguageTextInfoDto> switchChangeLanguageTextInfoDtoList)
        {
            if (switchChangeLanguageTextInfoDtoList == null)
            {
                throw new ArgumentNullException("switchChangeLanguageTextInfoDtoList");
            }
            // Appends to the given list without clearing it. Saving twice into the same list
            // therefore doubles the entries.
            foreach (var m in this)
            {
                var switchChangeLanguageTextInfoDto = new SwitchChangeLanguageTextInfoDto();
                m.Save(switchChangeLanguageTextInfoDto);
                switchChangeLanguageTextInfoDtoList.Add(switchChangeLanguageTextInfoDto);
            }
        }

        [NotNull]
        public SwitchChangeLanguageTextInfo Add([NotNull] IReadonlyLanguageConfigItem languageConfig)
        {
            // Inserting at Count places the new entry at the end.
            return Insert(Count, languageConfig);
        }

        [NotNull]
        public SwitchChangeLanguageTextInfo Insert(int index, [NotNull] IReadonlyLanguageConfigItem languageConfig)
        {
            if (languageConfig == null)
            {
                throw new ArgumentNullException("languageConfig");
            }

            // The entry's language number comes from the config Id, which must be 1 or more or the
            // create step throws.
            var info = SwitchChangeLanguageTextInfo.CreateAsChild(languageConfig.Id, languageConfig.Font);
            Insert(index, info);
            return info;
        }

        [CanBeNull]
        public SwitchChangeLanguageTextInfo TryGetItemById(int languageId)
        {
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId"); 
            // SingleOrDefault throws InvalidOperationException if two entries share this language
            // number.
            var changeLanguageAction = Items.SingleOrDefault(t => t.LanguageSN == languageId);
            if (changeLanguageAction == null)
            {
                // For example, with entries 1 and 2 and a request for 3, this builds entry 3 with
                // a default font and new tag positions.
                var switchChangeLanguageTextInfo = SwitchChangeLanguageTextInfo.CreateAsChild(languageId, FontInfo.CreateAsChild());
                switchChangeLanguageTextInfo.TagVerticalPosition = TagVerticalPositionInfo.CreateAsChild();
                switchChangeLanguageTextInfo.TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
                // The entry is added to Items directly rather than through this list's own Add.
                Items.Add(switchChangeLanguageTextInfo);
                changeLanguageAction = Items.SingleOrDefault(t => t.LanguageSN == languageId);
            }
            if (changeLanguageAction.TagHorizontalPosition == null && changeLanguageAction != null)
            {
                changeLanguageAction.TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
            }
            if (changeLanguageAction.TagVerticalPosition == null && changeLanguageAction != null)
            {
                changeLanguageAction.TagVerticalPosition = TagVerticalPositionInfo.CreateAsChild();
            }
            // Looks the entry up again, so the result is the stored entry for languageId.
            return Items.SingleOrDefault(t => t.LanguageSN == languageId);
        }
        #endregion

    }
}
