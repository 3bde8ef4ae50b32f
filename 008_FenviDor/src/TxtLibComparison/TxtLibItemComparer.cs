/*
 * Two text library items are equal when they are the same object. Otherwise both must be non-null
 * and of the same type, with equal _flag values and language reference lists that match element by
 * element under LangStrComparer. LangStrComparer treats two TLangStr as equal when their type,
 * both flags and string all match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Build.Common.Structs;
using LangStrComparison;

namespace TxtLibComparison {
    internal class TxtLibItemComparer {
        public static bool AreItemsEqual(object x, object y) {
            if (x == y) {
                return true;
            }
            if (x == null || y == null) {
                return false;
            }
            if (x.GetType() != y.GetType()) {
                return false;
            }
            TxtLibItm left = (TxtLibItm)x;
            TxtLibItm right = (TxtLibItm)y;
            if (left._flag != right._flag) {
                return false;
            }
            // A missing language or reference list on either side counts as unequal, even when
            // both sides lack it.
            if (left._lang == null || right._lang == null) {
                return false;
            }
            var leftReferences = left._lang.References;
            var rightReferences = right._lang.References;
            if (leftReferences == null || rightReferences == null) {
                return false;
            }
            // SequenceEqual also requires equal lengths and the same order.
            return Enumerable.SequenceEqual<TLangStr>(leftReferences, rightReferences, new LangStrComparer());
        }
    }
}

namespace LangStrComparison {
    internal class LangStrComparer: System.Collections.Generic.IEqualityComparer<FenviDor.Build.Common.Structs.TLangStr> {
        public bool Equals(FenviDor.Build.Common.Structs.TLangStr x, FenviDor.Build.Common.Structs.TLangStr y) {
            if (ReferenceEquals(x, y)) {
                return true;
            }
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) {
                return false;
            }
            if (x.GetType() != y.GetType()) {
                return false;
            }
            if (x._flag != y._flag) {
                return false;
            }
            if (x._flag2 != y._flag2) {
                return false;
            }
            // string.Equals compares ordinally and treats two nulls as equal.
            return string.Equals(x._str, y._str);
        }

        public int GetHashCode(FenviDor.Build.Common.Structs.TLangStr obj) {
            return obj.GetHashCode();
        }
    }
}
