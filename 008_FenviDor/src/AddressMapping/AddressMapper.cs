/*
 * Copies an address description into a new register descriptor one value at a time, builds file
 * metadata for a path relative to a base directory, and holds static flags that the build steps
 * set and clear. The public methods pass values as object through small internal getter and setter
 * helpers, which cast to the concrete interface or class, so an argument of the wrong type fails
 * with InvalidCastException inside a helper. EnsureProjectOpen is a guard that stops a build by
 * throwing when no project is loaded.
 */
namespace AddressMapping {
	
	
	/// <summary>
	/// 提供地址信息与文件元数据的转换方法。
	/// </summary>
	internal static class AddressMapper {
		
		/// <summary>
		/// Set by a part builder for the build in progress; the packaging pass clears it after one build.
		/// </summary>
		public static bool TraceEnabled { get; set; }
		
		/// <summary>
		/// Set with AllowOverwrite by the function-key and switch-key builders when they build a specified-file
		/// operation (each clears it first unless AllowOverwrite is set); the packaging pass then copies the PDF
		/// library (libhpdf.so), as it does when ShowDiagnostics is set.
		/// </summary>
		public static bool UseFastPath { get; set; }
		
		/// <summary>
		/// A static auto-property shared by every caller in the process, and nothing in this class
		/// resets it, so its value lasts until a builder or the packaging pass assigns it.
		/// </summary>
		public static bool AllowOverwrite { get; set; }
		
		public static bool ShowDiagnostics { get; set; }
		
		/// <summary>
		/// Cleared with AllowOverwrite when a build succeeds.
		/// </summary>
		public static bool RetryOnFailure { get; set; }
		
		/// <summary>
		/// 将数值转换为单精度浮点数，并返回其按位表示的整数。
		/// </summary>
		public static int DoubleToInt(double a) {
			// The double is first narrowed to float, which keeps only about seven significant
			// digits and turns out-of-range values into infinity. Its four bytes are then read
			// back as an Int32, which gives the raw IEEE-754 single-precision bit pattern. Both
			// conversions use the same byte order, so the result does not depend on endianness.
			// For example, 1.0 gives 0x3F800000, which is 1065353216.
			return BytesToInt32(FloatToBytes(((float)(a))), 0);
		}
		
		/// <summary>
		/// 根据地址信息创建 <see cref="T:RegisterModels.RegisterDescriptor"/> 的实例。
		/// </summary>
		/// <returns>复制了地址信息设置的 <see cref="T:RegisterModels.RegisterDescriptor"/> 的新实例。</returns>
		public static RegisterModels.RegisterDescriptor MapAddress(object a) {
			// The descriptor starts empty and each following statement copies one source value.
			// The members actually read and written are the ones called inside each helper, not
			// the ones the helper names suggest: for example, GetBitIndex reads BitOffset() and
			// SetBitIndex calls SetPriority.
			RegisterModels.RegisterDescriptor b = new RegisterModels.RegisterDescriptor();
			SetAddressType(b, GetAddressType(a));
			b.DataType = ((AddressInfos.IAddressInfo)(a)).DataType;
			SetGuid(b, GetGuid(a));
			b.SetFormulaRegisterKey(((AddressInfos.IAddressInfo)(a)).FormulaKey());
			SetRegisterId(b, GetRegisterId(a));
			SetDataLength(b, GetDataLength(a));
			b.SetRegisterIdentity(((AddressInfos.IAddressInfo)(a)).RegisterRef());
			b.SetSpeedType(((AddressInfos.IAddressInfo)(a)).SpeedKind());
			SetBitIndex(b, GetBitIndex(a));
			SetWordOffset(b, GetWordOffset(a));
			SetStartOffset(b, GetStartOffset(a));
			SetEndOffset(b, GetEndOffset(a));
			SetLength(b, GetLength(a));
			SetComment(b, GetComment(a));
			SetIsArray(b, GetIsArray(a));
			SetIsRetentive(b, GetIsRetentive(a));
			SetIsVisible(b, GetIsVisible(a));
			SetIsReadOnly(b, GetIsReadOnly(a));
			SetPrecision(b, GetPrecision(a));
			SetIsEnabled(b, GetIsEnabled(a));
			return b;
		}
		
		/// <summary>
		/// 确认当前已打开工程，否则取消生成。
		/// </summary>
		public static void EnsureProjectOpen() {
			// A null CurrentProject from the HMI project service means no project is open.
			if((GetCurrentProject(GetProjectService()) == null)) {
				// The exception text is whatever the string parser returns for the resource tag,
				// and callers catching it get a plain System.Exception rather than a dedicated
				// type.
				throw new System.Exception(((string)(ParseString(GetStringParser(), "${res:Build_Cancel}"))));
			}
		}
		
		/// <summary>
		/// 根据目录与文件路径，创建记录相对文件名、修改时间与长度的文件元数据。
		/// </summary>
		public static FenviDor.Build.Metadata.FileMetadata CreateFileMetadata(object a, object b) {
			// Both arguments are path objects converted to string through their own conversion: a
			// is the base directory and b is the file whose time and size are recorded. Creating
			// the FileInfo does not touch the disk, which is only queried when the properties are
			// read below.
			System.IO.FileInfo c = new System.IO.FileInfo(((string)(GetPathString(b))));
			FenviDor.Build.Metadata.FileMetadata f = new FenviDor.Build.Metadata.FileMetadata();
			// The stored name is relative to a: for example, base proj and file proj/out/a.bin
			// give out/a.bin.
			SetFileName(f, GetRelativePath(GetPathString(a), GetPathString(b)));
			// The time is stored in UTC, so the metadata does not shift with the machine's time
			// zone.
			SetLastWriteDateTime(f, GetLastWriteTimeUtc(c));
			// If the file does not exist, FileInfo.Length throws FileNotFoundException, so no
			// metadata is returned for a missing file.
			SetFileLength(f, GetFileLength(c));
			return f;
		}
		
		/// <summary>
		/// BitConverter.GetBytes returns exactly four bytes in the machine's byte order.
		/// </summary>
		internal static object FloatToBytes(float a) {
			return System.BitConverter.GetBytes(((float)(a)));
		}
		
		/// <summary>
		/// Reads four bytes starting at index b, so b must leave at least four bytes in the array;
		/// this holds for the offset 0 that DoubleToInt passes.
		/// </summary>
		internal static int BytesToInt32(object a, int b) {
			return System.BitConverter.ToInt32(((byte[])(a)), b);
		}
		
		/// <summary>
		/// Each getter below casts to IAddressInfo and each setter casts to RegisterDescriptor. A
		/// null argument passes the cast and then fails with NullReferenceException on the member
		/// access.
		/// </summary>
		internal static FenviDor.Hmi.Address.AddressType GetAddressType(object a) {
			return ((AddressInfos.IAddressInfo)(a)).AddressType;
		}
		
		internal static void SetAddressType(object a, FenviDor.Hmi.Address.AddressType b) {
			((RegisterModels.RegisterDescriptor)(a)).AddressType = b;
		}
		
		internal static System.Guid GetGuid(object a) {
			return ((AddressInfos.IAddressInfo)(a)).TargetId();
		}
		
		internal static void SetGuid(object a, System.Guid b) {
			((RegisterModels.RegisterDescriptor)(a)).SetTargetId(b);
		}
		
		internal static uint GetRegisterId(object a) {
			return ((AddressInfos.IAddressInfo)(a)).DeviceIndex();
		}
		
		internal static void SetRegisterId(object a, uint b) {
			((RegisterModels.RegisterDescriptor)(a)).SetBaseAddress(b);
		}
		
		internal static int GetDataLength(object a) {
			return ((AddressInfos.IAddressInfo)(a)).Decimals();
		}
		
		internal static void SetDataLength(object a, int b) {
			((RegisterModels.RegisterDescriptor)(a)).SetDecimals(b);
		}
		
		internal static int GetBitIndex(object a) {
			return ((AddressInfos.IAddressInfo)(a)).BitOffset();
		}
		
		internal static void SetBitIndex(object a, int b) {
			((RegisterModels.RegisterDescriptor)(a)).SetPriority(b);
		}
		
		internal static uint GetWordOffset(object a) {
			return ((AddressInfos.IAddressInfo)(a)).Index();
		}
		
		internal static void SetWordOffset(object a, uint b) {
			((RegisterModels.RegisterDescriptor)(a)).SetBitOffset(b);
		}
		
		internal static uint GetStartOffset(object a) {
			return ((AddressInfos.IAddressInfo)(a)).SubIndex();
		}
		
		internal static void SetStartOffset(object a, uint b) {
			((RegisterModels.RegisterDescriptor)(a)).SetScale(b);
		}
		
		internal static uint GetEndOffset(object a) {
			return ((AddressInfos.IAddressInfo)(a)).WordOffset();
		}
		
		internal static void SetEndOffset(object a, uint b) {
			((RegisterModels.RegisterDescriptor)(a)).SetOffset(b);
		}
		
		internal static int GetLength(object a) {
			return ((AddressInfos.IAddressInfo)(a)).Length();
		}
		
		internal static void SetLength(object a, int b) {
			((RegisterModels.RegisterDescriptor)(a)).SetLength(b);
		}
		
		internal static object GetComment(object a) {
			return ((AddressInfos.IAddressInfo)(a)).Label();
		}
		
		internal static void SetComment(object a, object b) {
			((RegisterModels.RegisterDescriptor)(a)).SetDisplayName(((string)(b)));
		}
		
		internal static bool GetIsArray(object a) {
			return ((AddressInfos.IAddressInfo)(a)).IsBitAddress();
		}
		
		internal static void SetIsArray(object a, bool b) {
			((RegisterModels.RegisterDescriptor)(a)).SetIsEnabled(b);
		}
		
		internal static bool GetIsRetentive(object a) {
			return ((AddressInfos.IAddressInfo)(a)).IsReadOnly();
		}
		
		internal static void SetIsRetentive(object a, bool b) {
			((RegisterModels.RegisterDescriptor)(a)).SetIsVisible(b);
		}
		
		internal static bool GetIsVisible(object a) {
			return ((AddressInfos.IAddressInfo)(a)).IsSigned();
		}
		
		internal static void SetIsVisible(object a, bool b) {
			((RegisterModels.RegisterDescriptor)(a)).SetIsReadOnly(b);
		}
		
		internal static bool GetIsReadOnly(object a) {
			return ((AddressInfos.IAddressInfo)(a)).IsHidden();
		}
		
		internal static void SetIsReadOnly(object a, bool b) {
			((RegisterModels.RegisterDescriptor)(a)).SetIsHidden(b);
		}
		
		internal static int GetPrecision(object a) {
			return ((AddressInfos.IAddressInfo)(a)).Priority();
		}
		
		internal static void SetPrecision(object a, int b) {
			((RegisterModels.RegisterDescriptor)(a)).SetWordCount(b);
		}
		
		internal static bool GetIsEnabled(object a) {
			return ((AddressInfos.IAddressInfo)(a)).IsVisible();
		}
		
		internal static void SetIsEnabled(object a, bool b) {
			((RegisterModels.RegisterDescriptor)(a)).SetIsInverted(b);
		}
		
		internal static object GetProjectService() {
			return FenviDor.Hmi.Services.HmiServices.ProjectService;
		}
		
		internal static object GetCurrentProject(object a) {
			return ((FenviDor.Hmi.Project.IHmiProjectService)(a)).CurrentProject;
		}
		
		internal static object GetStringParser() {
			return FenviDor.Fs.StringParser;
		}
		
		internal static object ParseString(object a, object b) {
			return ((Torvoto.Services.IStringParser)(a)).Parse(((string)(b)));
		}
		
		internal static object GetPathString(object a) {
			// The double cast first casts to PathName and then applies PathName's own conversion
			// to string.
			return ((string)((Torvoto.PathName)(a)));
		}
		
		internal static object GetRelativePath(object a, object b) {
			return ICSharpCode.Core.FileUtility.GetRelativePath(((string)(a)), ((string)(b)));
		}
		
		internal static void SetFileName(object a, object b) {
			((FenviDor.Build.Metadata.FileMetadata)(a)).FileName = ((string)(b));
		}
		
		internal static System.DateTime GetLastWriteTimeUtc(object a) {
			return ((System.IO.FileSystemInfo)(a)).LastWriteTimeUtc;
		}
		
		internal static void SetLastWriteDateTime(object a, System.DateTime value) {
			((FenviDor.Build.Metadata.FileMetadata)(a)).LastWriteDateTime = value;
		}
		
		internal static long GetFileLength(object a) {
			return ((System.IO.FileInfo)(a)).Length;
		}
		
		internal static void SetFileLength(object a, long value) {
			((FenviDor.Build.Metadata.FileMetadata)(a)).Length = value;
		}
	}
}
