/*
 * Serializes a combo-string entry and first remaps its string-table values through shared lookup
 * dictionaries. It writes the flag, then the number of entries recorded for its string table, then
 * _strs after remapping, a reference to _iStr, and _ids after remapping.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TComboStr : StructBase
    {
        public uint _flag;
        public uint _strs;
        public Var _iStr;
        public uint _ids;

        public string _stringTableKey;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);

            // ModifyN does not depend on _strs, but Modify must run before _strs and _ids are
            // written so that the remapped values go out.
            writer.Write(Convert.ToUInt32(ModifyN()));
            Modify();

            writer.Write(_strs);
            referenceWriter.AddReference(_iStr, context);
            writer.Write(_ids);

            referenceWriter.WriteReferences();
        }

        void Modify()
        {
            // Keys join the table key and the value with '#': with _stringTableKey "t1" and _strs
            // 5 the key is "t1#5". A missing key leaves the value unchanged. Because the field is
            // overwritten, a second Write looks up the already remapped value.
            var key = _stringTableKey + "#" + _strs.ToString();
            if (UsefulExtension.OffsetValueDic.ContainsKey(key))
            {
                _strs = UsefulExtension.OffsetValueDic[key];
            }

            var cacheKey = _stringTableKey + "#" + _ids.ToString();
            if (UsefulExtension.OffsetValueDic2.ContainsKey(cacheKey))
            {
                _ids = UsefulExtension.OffsetValueDic2[cacheKey];
            }
        }

        int ModifyN()
        {
            int result = 0;

            var key = _stringTableKey;
            if (UsefulExtension.UsedStringTableDic.ContainsKey(key))
            {
                // The result is the Count of the collection stored under the table key, or 0 when
                // the key is absent.
                result = UsefulExtension.UsedStringTableDic[key].Count;
            }

            return result;
        }

    }
}
