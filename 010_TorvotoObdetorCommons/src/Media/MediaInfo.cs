namespace Torvoto.Obdetor.Commons.Media
{
#region using

using System;
using System.Runtime.InteropServices;

#endregion

/// <summary>
/// Wrapper over MediaArea's native MediaInfo library (MediaInfo.dll, its C API with wide-char strings).
/// One instance holds one native handle: Open reads a file, Get asks one field of one stream, Close
/// closes the file; the handle itself is freed when the wrapper is collected.
/// </summary>
public class MediaInfo
{
	const string LibraryName = "MediaInfo.dll";

	[DllImport(LibraryName)]
	static extern IntPtr MediaInfo_New();

	[DllImport(LibraryName)]
	static extern void MediaInfo_Delete(IntPtr handle);

	[DllImport(LibraryName, CharSet = CharSet.Unicode)]
	static extern UIntPtr MediaInfo_Open(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)] string fileName);

	[DllImport(LibraryName)]
	static extern void MediaInfo_Close(IntPtr handle);

	[DllImport(LibraryName, CharSet = CharSet.Unicode)]
	static extern IntPtr MediaInfo_Get(IntPtr handle, UIntPtr streamKind, UIntPtr streamNumber,
		[MarshalAs(UnmanagedType.LPWStr)] string parameter, UIntPtr kindOfInfo, UIntPtr kindOfSearch);

	IntPtr handle;

	public MediaInfo()
	{
		handle = MediaInfo_New();
	}

	~MediaInfo()
	{
		if (handle != IntPtr.Zero)
			MediaInfo_Delete(handle);
		handle = IntPtr.Zero;
	}

	/// <summary>
	/// Opens a media file; gives 1 when the library could read it, 0 when not.
	/// </summary>
	public int Open(string fileName)
	{
		return (int)MediaInfo_Open(handle, fileName).ToUInt32();
	}

	/// <summary>
	/// The text of one field (for example "Width" of video stream 0), found by its name; an empty
	/// string when the file, the stream or the field is not there.
	/// </summary>
	public string Get(StreamKind streamKind, int streamNumber, string parameter)
	{
		return Get(streamKind, streamNumber, parameter, InfoKind.Text, InfoKind.Name);
	}

	string Get(StreamKind streamKind, int streamNumber, string parameter, InfoKind kindOfInfo, InfoKind kindOfSearch)
	{
		var text = MediaInfo_Get(handle, (UIntPtr)(uint)streamKind, (UIntPtr)(uint)streamNumber, parameter,
			(UIntPtr)(uint)kindOfInfo, (UIntPtr)(uint)kindOfSearch);
		return text == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(text);
	}

	public void Close()
	{
		MediaInfo_Close(handle);
	}
}
}
