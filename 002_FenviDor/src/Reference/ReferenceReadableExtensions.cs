/*
 * Adds counting, flattening and rule re-checking on top of IReferenceReadable, each built from its
 * Keys and GetReferences.
 */
using System.Collections.Generic;
using System.Linq;

using Csla.Core;

namespace FenviDor.Reference
{
    public static class ReferenceReadableExtensions
    {
        /// <summary>
        /// 获取关键字为key的引用数量.
        /// </summary>
        /// <returns>The reference count.</returns>
        /// <param name="readable">Readable.</param>
        /// <param name="key">Key.</param>
        public static int GetReferenceCount<T>(this IReferenceReadable<T> readable, T key)
        {
            return readable.GetReferences(key).Count;
        }

        /// <summary>
        /// 获取该可读引用容器中的所有引用.
        /// </summary>
        /// <param name="readable">Readable.</param>
        public static IEnumerable<ReferenceInfo> GetAllReferences<T>(this IReferenceReadable<T> readable)
        {
            // Concatenates the references of each key in Keys order; a key with no references adds
            // nothing.
            return readable.Keys.SelectMany(readable.GetReferences);
        }

        public static IEnumerable<ReferenceInfo> GetAllReferences(this IReferenceReadable readable)
        {
            return readable.Keys.Cast<object>().SelectMany(readable.GetReferences);
        }

        /// <summary>
        /// 检验所有此key的引用.
        /// </summary>
        /// <param name="readable">Readable.</param>
        /// <param name="key">Key.</param>
        public static void CheckRulesForReferences(this IReferenceReadable readable, object key)
        {
            // References whose Reference is ICheckRules are copied to an array first, so
            // CheckRules runs over a fixed set even if it changes what GetReferences returns.
            // Other references are skipped.
            foreach (var checkRules in readable.GetReferences(key).Select(reference => reference.Reference).OfType<ICheckRules>().ToArray())
            {
                checkRules.CheckRules();
            }
        }
    }
}
