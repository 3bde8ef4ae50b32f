/*
 * Loads the text library configuration, from a file or from an already read record, into a
 * collection of text items keyed by Guid. The file overload deserializes a record and passes it to
 * the record overload, and LoadCore turns each item record into a TextItemModel.
 */
using System;
using System.IO;
using System.Linq;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Collection;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class TextLibConfigModel : ModelBaseModel
    {
        /// <summary>
        /// Keyed by each item's Id. A missing id maps to "Can not find text library of id:"
        /// followed by the Guid.
        /// </summary>
        private readonly KeyBasedCollection<Guid, ITextLibraryItem> _items;

        public IKeyBasedReadonlyCollection<Guid, ITextLibraryItem> Items
        {
            get { return _items; }
        }

        public TextLibConfigModel()
        {
            _items =
                new KeyBasedCollection<Guid, ITextLibraryItem>(item => item.Id, IdentifierConstraint.TextLibrary.CheckIdArgument, guid => "Can not find text library of id:" + guid);
        }


        [NotNull]
        public static TextLibConfigModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            // A missing file is not an error here: it yields an empty configuration with no items.
            return File.Exists(fileName) ? Load(DataContractSerializerHelper.LoadDto<FenviDor.HMI.TextLibConfigInfoDto>(fileName)) : new TextLibConfigModel();
        }

        [NotNull]
        public static TextLibConfigModel Load([NotNull] FenviDor.HMI.TextLibConfigInfoDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            TextLibConfigModel textLibConfigModel = new TextLibConfigModel();
            textLibConfigModel.LoadCore(dto);
            return textLibConfigModel;
        }

        private void LoadCore(FenviDor.HMI.TextLibConfigInfoDto dto)
        {
            if (dto.TextItemInfos != null)
            {
                // Items are added in record order, and a null item list leaves the collection
                // empty.
                _items.AddRange(dto.TextItemInfos.Select(TextItemModel.Load));
            }
        }
    }
}
