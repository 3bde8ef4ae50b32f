/*
 * Extension methods that copy IArchivable objects and serialize collections of them through an
 * Archive. The clone methods write the source into an in-memory stream with a writing Archive,
 * rewind it, and read it back with a reading Archive built from the same options. A clone is
 * therefore correct only if the type's Serialize reads exactly what it writes. The collection
 * methods share one format: an Int32 count followed by each item as an IArchivable, and the
 * archive's IsRead flag decides whether a call reads or writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using ICSharpCode.Core;

namespace Torvoto.Core
{
	/// <summary>
	///  Class 扩展对象或类型, Class ExtensionMethod
	/// </summary>
	public static class ArchiveExtension
	{ 
		
		/// <summary>
		/// 克隆一个类对象， 必须严格遵守序列化规则，如果你的序列化函数有错漏, 克隆必然失败.基于你的很好的序列化，
		/// 你就可以很容易得到克隆函数。
		/// </summary>
		/// <param name="a_source"></param>
		/// <param name="a_archive_options"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IArchivable CloneViaArchive(this IArchivable a_source, object a_archive_options = null)
		{
			ArgumentCheck.IsNotNull(a_source, "a_source");

			using (MemoryStream o = new MemoryStream())
			{
				// 写入
				(new Archive(new BinaryWriter(o), a_archive_options)).Write(a_source);
				// 读出
				o.Seek(0, SeekOrigin.Begin);
				// Without the seek to position 0, reading would start at the end of what was just
				// written.
				return (new Archive(new BinaryReader(o), a_archive_options)).ReadIArchivable();
			}
		}
       

		/// <summary>
		/// 克隆一个类对象， 必须严格遵守序列化规则，如果你的序列化函数有错漏, 克隆必然失败.基于你的很好的序列化，
		/// 你就可以很容易得到克隆函数, 先写入，读出后自动
		/// 改变了自身的信息以后在set，主要用于以后添加新的成员时。
		/// </summary>
		/// <param name="a_dest"></param>
		/// <param name="a_source"></param>
		/// <param name="a_archive_options"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CloneDataViaArchive(this IArchivable a_dest, IArchivable a_source, object a_archive_options = null)
		{
			ArgumentCheck.IsNotNull(a_dest, "a_dest");
			ArgumentCheck.IsNotNull(a_source, "a_source");

			using (MemoryStream o = new MemoryStream())
			{
				// The source writes through its own Serialize and the existing destination reads
				// through its own, so the destination's fields are overwritten in place rather
				// than a new object being created.
				Archive t = new Archive(new BinaryWriter(o), a_archive_options);
				// 写入
				a_source.Serialize(t); 
				// 读出
				o.Seek(0, SeekOrigin.Begin);
				a_dest.Serialize(new Archive(new BinaryReader(o), a_archive_options));
			}
		}
        

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Serialize(this IList a_list, Archive a_archive, bool a_clearWhenDeSerialize = true)
		{
			ArgumentCheck.IsNotNull(a_list, "a_list");
			ArgumentCheck.IsNotNull(a_archive, "a_archive");

			if (a_archive.IsRead)
			{
				// With a_clearWhenDeSerialize false, the items read are appended after whatever
				// the list already holds.
				if (a_clearWhenDeSerialize) a_list.Clear();

				int v = a_archive.ReadInt32();
				// A count of zero or below reads no items.
				if (v > 0)
				{
					for (int i = 0; i < v; ++i)
					{
						var item = a_archive.ReadIArchivable();
						a_list.Add(item);
					}
				}
			}
			else
			{
				a_archive.Write(a_list.Count);
				foreach (var v in a_list)
				{
					// A non-generic list can hold any object, so each element is checked before
					// the cast; one bad element throws InvalidOperationException after the count
					// has already been written.
					CheckArchivable(v, a_list);
					a_archive.Write((IArchivable)v);
				}
			}
		}

		/// <summary>
		/// 向量数据序列化为另一个数据，实质是字节流的输入和输出，IArchivable是可存储值.
		/// </summary>
		/// <param name="a_list"></param>
		/// <param name="a_archive"></param>
		/// <param name="a_clearWhenDeSerialize"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Serialize<T>(this ICollection<T> a_list, Archive a_archive, bool a_clearWhenDeSerialize = true) where T : IArchivable
		{
			ArgumentCheck.IsNotNull(a_list, "a_list");
			ArgumentCheck.IsNotNull(a_archive, "a_archive");

			if (a_archive.IsRead)
			{
				Read(a_list, a_archive, a_clearWhenDeSerialize);
			}
			else
			{
				Write(a_list, a_archive);
			}
		}
		
		// 读
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Read<T>(ICollection<T> o, Archive s, bool t) where T : IArchivable
		{
			if (t)
				o.Clear();

			int v = s.ReadInt32();
			if (v > 0)
			{
				for (int i = 0; i < v; ++i)
				{
					var item = s.ReadIArchivable();
					// A stored item of another type makes this cast throw.
					o.Add((T)item);
				}
			}
		}
		
        // 写
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Write<T>(ICollection<T> o, Archive s) where T : IArchivable
        {
			// The count goes first so that Read knows how many items follow.
			s.Write(o.Count);
			foreach (T v in o)
			{
				s.Write(v);
			}
		}

		// 检查类型不对
		[MethodImpl(MethodImplOptions.NoInlining)]
        private static void CheckArchivable(object o, object s)
        {
			if (!(o is IArchivable))
			{
				// The message comes from a resource string and is filled with the
				// assembly-qualified names of the list's type and of IArchivable.
				throw new InvalidOperationException(string.Format(StringParser.Parse("${res:Torvoto.Core.Archive.DonotInheritFromType}"),
					s.GetType().AssemblyQualifiedName, typeof(IArchivable).AssemblyQualifiedName));
			}
		}

	}
}
