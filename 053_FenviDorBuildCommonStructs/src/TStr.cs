/*
 * Writes a string holder whose layout depends on _flag. For TextType.ComboString only a reference
 * to _comboStr follows the flag. Otherwise a reference to _opStr and the inline _txtId follow it.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TStr : StructBase
    {
        public uint _flag;
        public TLangStr _opStr;
        public uint _txtId;
        public TComboStr _comboStr;

        public TStr()
        {
            // A new instance defaults to TextType.String, so Write takes the _opStr branch unless
            // the flag is changed.
            _flag = (uint)TextType.String;
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);

            if (_flag == (uint)TextType.ComboString)
            {
                referenceWriter.AddReference(_comboStr, context);
            }
            else
            {
                referenceWriter.AddReference(_opStr, context);
                writer.Write(_txtId);
            }

            referenceWriter.WriteReferences();
        }
    }
}
