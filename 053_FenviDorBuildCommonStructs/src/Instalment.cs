/*
 * Writes an instalment record after base.Write. The flag goes out first, then the producer code in
 * a field of CodeSize, five deadline values, the tooltip in a field of TipSize, and three ushort
 * settings. _notify is registered as the only reference. The ProducerCode and Tooltip setters
 * reject strings whose byte count is too large for those fields.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Instalment : StructBase
    {
        public uint _flag;
        private string _producerCode;
        private const int CodeSize = 8;
        public ushort[] _firstDeadline;
        private string _tooltip;
        private const int TipSize = 64;
        public ushort _reminder;
        public ushort _interval;
        public ushort _maxTimespan;
        public Var _notify;

        public string ProducerCode
        {
            get
            {
                return _producerCode;
            }
            set
            {
                // The limit counts bytes in Encoding.Default, not chars, so multibyte text can be
                // rejected below 8 characters. A null value makes GetBytes throw
                // ArgumentNullException.
                if (Encoding.Default.GetBytes(value).Length > Instalment.CodeSize)
                {
                    throw new ArgumentException("提示信息长度不能大于" + CodeSize);
                }
                _producerCode = value;
            }
        }

        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                // Uses the same byte-count rule as ProducerCode, against TipSize (64).
                if (Encoding.Default.GetBytes(value).Length > Instalment.TipSize)
                {
                    throw new ArgumentException("提示信息长度不能大于" + TipSize);
                }
                _tooltip = value;
            }
        }

        public Instalment()
        {
            // Write emits every element with no count, so these five ushorts form a fixed 10-byte
            // run.
            _firstDeadline = new ushort[5];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            // CodeSize is passed to the writer's string overload so the code occupies its sized
            // field; the tooltip below uses TipSize the same way.
            writer.Write(_producerCode, CodeSize);
            foreach (var deadline in _firstDeadline)
            {
                writer.Write(deadline);
            }
            writer.Write(_tooltip, TipSize);
            writer.Write(_reminder);
            writer.Write(_interval);
            writer.Write(_maxTimespan);
            refWriter.AddReference(_notify, context);
            refWriter.WriteReferences();
        }
    }
}
