/*
 * Defines a four-word key that serializes its words in order and orders keys by packing the words
 * into one 64-bit number. HighWord is the most significant word and LowWord the least. The
 * serialized order runs from LowWord to HighWord, unlike the significance order used by CompareTo.
 * The generic CompareTo and the non-generic IComparable version both reject null. The non-generic
 * version also rejects objects of other types, then delegates to the generic one.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using b6AqRmNVowR0IoC56Ff;
using jI2HGsN1bl1EILxlKnc;
using Torvoto.Annotations;

namespace App.Keys {
    internal class CompositeKey : SerializableBase, IComparable<CompositeKey>, IComparable {
        public ushort LowWord;
        public ushort SecondWord;
        public ushort ThirdWord;
        public ushort HighWord;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter bw, SerializationContext fmtId) {
            base.Serialize(bw, fmtId);
            bw.Write(LowWord);
            bw.Write(SecondWord);
            bw.Write(ThirdWord);
            bw.Write(HighWord);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo([NotNull] CompositeKey other) {
            if (other == null) {
                throw new ArgumentNullException("other");
            }

            // Both keys are packed first, so the comparison is a single unsigned 64-bit comparison
            // rather than four separate word comparisons.
            ulong otherielem = other.ToPackedValue();
            ulong thisElem = ToPackedValue();
            if (thisElem < otherielem) {
                return -1;
            } else {
                if (thisElem == otherielem) {
                    return 0;
                } else {
                    if (thisElem > otherielem) {
                        return 1;
                    }
                }
            }
            throw new InvalidOperationException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private UInt64 ToPackedValue() {
            // Each ushort is promoted to ulong before multiplying, and each word is at most 65535,
            // so the sum fits in 64 bits without overflow. For example, HighWord=1 with the other
            // words at 0 gives 281474976710656, which is larger than any key with HighWord=0.
            return HighWord * 65536UL * 65536UL * 65536UL + ThirdWord * 65536UL * 65536UL + SecondWord * 65536UL + LowWord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        int IComparable.CompareTo([NotNull] object obj) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            if (!(obj is CompositeKey)) {
                throw new ArgumentException("参数必须是PicFtId类型。");
            }
            // The type check above guarantees the cast succeeds here, so the generic CompareTo
            // never receives null from this path.
            return CompareTo(obj as CompositeKey);
        }
    }
}
