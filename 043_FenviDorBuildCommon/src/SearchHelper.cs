/*
 * Attaches search tags to decoded fields. Each method checks for null, then appends one SearchInfo
 * to the field's SearchInfos list, pairing a SearchType with the field's current value. The list
 * is not checked for existing entries, so calling a method twice on one field adds two tags.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common
{
    internal class SearchHelper
    {
        public static void InitSearchGalleryInfo([NotNull] FieldItem<uint> fieldItem)
        {
            if (fieldItem == null)
            {
                throw new ArgumentNullException("fieldItem");
            }
            // Records the value as read at this moment; changing fieldItem.Value later does not
            // update the tag.
            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Gallery,
                                                                                        fieldItem.Value));
        }

        public static void InitSearchPicInfo([NotNull] FieldItem<uint> fieldItem)
        {
            if (fieldItem == null)
            {
                throw new ArgumentNullException("fieldItem");
            }
            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Pic,
                                                                                        fieldItem.Value));
        }

        public static void InitSearchAudioInfo([NotNull] FieldItem<ushort> fieldItem)
        {
            if (fieldItem == null)
            {
                throw new ArgumentNullException("fieldItem");
            }
            // The ushort value widens implicitly to uint, so audio ids are stored in the same
            // SearchInfo<uint> shape as the other kinds.
            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Audio,
                                                                                        fieldItem.Value));
        }

        public static void InitSearchTextInfo([NotNull] FieldItem<uint> fieldItem)
        {
            if (fieldItem == null)
            {
                throw new ArgumentNullException("fieldItem");
            }
            // For a uint, this only excludes zero, so a text id of 0 gets no search tag while 1
            // and above do.
            if (fieldItem.Value < 1)
            {
                return;
            }
            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Text,
                                                                                        fieldItem.Value));
        }

        public static void InitSearchAddressInfo([NotNull] FieldItem<ushort> fieldItem)
        {
            if (fieldItem == null)
            {
                throw new ArgumentNullException("fieldItem");
            }
            // Like the audio case, the ushort address widens to uint for a SearchInfo<uint>.
            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Address,
                                                                                        fieldItem.Value));
        }
    }
}
