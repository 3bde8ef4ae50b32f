/*
 * Provides static helpers on the view model that take loosely typed object arguments, cast them to
 * one concrete type, and forward a single member read, property write or library call, returning
 * the result as object or a primitive. None of them keeps or shares state, so they can be called
 * in any order and can be chained. For example, a file digest can be built from OpenReadStream,
 * CreateMd5, ComputeHashOfStream, ToHexString and ReplaceText, and a filter predicate can be
 * composed from the Create…Expression helpers. Every helper is marked NoInlining, so each stays a
 * separate call. An argument of the wrong reference type fails at its cast with
 * InvalidCastException.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Caliburn.Micro;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FBox;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using FenviDor.Services;
using System.ComponentModel;
using ContinuousLinq;
using Torvoto.Core;
namespace FenviDor.Build.Views.CloudDownLoad
{
	public sealed partial class CloudDownloadViewModel : Screen
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDeviceConfiguration(object device)
		{
			return ((ILocalDevice)device).TryGetConfiguration();
		}
		/// <summary>
		/// Returns the Id unboxed as an int, so it can be passed straight to GetHmiConfig3 as the
		/// lookup key.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetHmiConfigId(object configuration)
		{
			return ((IHmiConfiguration)configuration).Id;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHmiConfig3(object collection, int id)
		{
			return ((HMIConfigCollection)collection).GetHmiConfig(id);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHmiConfigName(object config)
		{
			return ((HMIConfig)config).Name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetModuleChecked(object module, bool value)
		{
			((SelectedModule)module).IsChecked = value;
		}
		/// <summary>
		/// Counts through the non-generic ICollection interface, so any collection implementing it
		/// is accepted, while an object that only implements IEnumerable fails the cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSubCpuCount(object subCpus)
		{
			return ((ICollection)subCpus).Count;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSubCpuId(object subCpu)
		{
			return ((ISubCPUConfiguration)subCpu).SubID;
		}
		/// <summary>
		/// StringBuilder.Append returns the same builder, so the result can be passed back into
		/// AppendInt or AppendText to chain. For example, appending 42 to a builder holding "id="
		/// leaves "id=42".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AppendInt(object builder, int number)
		{
			return ((StringBuilder)builder).Append(number);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AppendText(object builder, object text)
		{
			return ((StringBuilder)builder).Append((string)text);
		}
		/// <summary>
		/// Returns false once the sequence is exhausted, and for an empty sequence the first call
		/// already returns false. The non-generic IEnumerator does not itself implement
		/// IDisposable, so DisposeObject only succeeds on enumerators that also implement it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AdvanceEnumerator(object enumerator)
		{
			return ((IEnumerator)enumerator).MoveNext();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object disposable)
		{
			((IDisposable)disposable).Dispose();
		}
		/// <summary>
		/// PropertyName can be null or empty when a notification means all properties changed.
		/// Passing that as the first argument of StringEquals throws, because that helper calls
		/// Equals on its first argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChangedPropertyName(object args)
		{
			return ((PropertyChangedEventArgs)args).PropertyName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetModuleContent(object module)
		{
			return ((SelectedModule)module).Content;
		}
		/// <summary>
		/// The string instance Equals is ordinal and case-sensitive, so "Name" and "name" differ. A
		/// null second argument yields false, but a null first argument throws
		/// NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringEquals(object text, object other)
		{
			return ((string)text).Equals((string)other);
		}
		/// <summary>
		/// The cast needs a Collection&lt;SelectedModule&gt;.
		/// ObservableCollection&lt;SelectedModule&gt; derives from it and passes, but a
		/// List&lt;SelectedModule&gt; does not.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSelectedModuleCount(object modules)
		{
			return ((Collection<SelectedModule>)modules).Count;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsModuleChecked(object module)
		{
			return ((SelectedModule)module).IsChecked;
		}
		/// <summary>
		/// The unqualified PropertyChangedBase here is a different type from the Torvoto.Model one
		/// named in UnsubscribePropertyChanged, so the target must derive from this one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RaiseNamedPropertyChange(object target, object propertyName)
		{
			((PropertyChangedBase)target).NotifyOfPropertyChange((string)propertyName);
		}
		/// <summary>
		/// AsyncVoidMethodBuilder.Create also reports an operation start to the current
		/// SynchronizationContext, if one is set. The returned builder is a struct, so the caller
		/// must keep and mutate a single stored copy, because copies do not share progress.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static AsyncVoidMethodBuilder CreateVoidAsyncBuilder()
		{
			return AsyncVoidMethodBuilder.Create();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static AsyncTaskMethodBuilder CreateTaskAsyncBuilder()
		{
			return AsyncTaskMethodBuilder.Create();
		}
		/// <summary>
		/// Lets a static caller run the view model's protected OnDeactivate hook, with close passed
		/// through unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DeactivateScreen(object screen, bool close)
		{
			((CloudDownloadViewModel)screen).OnDeactivate(close);
		}
		/// <summary>
		/// The source must be a Torvoto.Model.PropertyChangedBase and the handler a
		/// PropertyChangedEventHandler. A delegate of any other delegate type fails the cast before
		/// the removal runs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void UnsubscribePropertyChanged(object source, object handler)
		{
			((Torvoto.Model.PropertyChangedBase)source).PropertyChanged -= (PropertyChangedEventHandler)handler;
		}
		/// <summary>
		/// The pattern follows DirectoryInfo wildcard rules, so "*" returns every immediate
		/// subdirectory. Only the top level is searched; GetSubDirectoriesWithOption with
		/// SearchOption.AllDirectories recurses.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSubDirectories(object directory, object searchPattern)
		{
			return ((DirectoryInfo)directory).GetDirectories((string)searchPattern);
		}
		/// <summary>
		/// FullName gives the absolute path for both files and directories, since both derive from
		/// FileSystemInfo. GetFileSystemName gives only the last path segment.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFullPath(object info)
		{
			return ((FileSystemInfo)info).FullName;
		}
		/// <summary>
		/// Directory.Exists returns false rather than throwing for null, empty, malformed or
		/// inaccessible paths, so false does not prove the directory is absent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DirectoryExists(object path)
		{
			return Directory.Exists((string)path);
		}
		/// <summary>
		/// File.Delete does not throw when the file is missing. It does throw when the directory
		/// part does not exist or the file is in use or read-only.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DeleteFile(object path)
		{
			File.Delete((string)path);
		}
		/// <summary>
		/// Like DirectoryExists, this returns false instead of throwing for null, invalid or
		/// inaccessible paths.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FileExists(object path)
		{
			return File.Exists((string)path);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetBuildRevision(object settings)
		{
			return ((DownloadProjectSettingsInfo)settings).BuildRevision;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBuildRevision(object settings, int value)
		{
			((DownloadProjectSettingsInfo)settings).BuildRevision = value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBoxSearchName(object search)
		{
			return ((BoxSearchModel)search).Name;
		}
		/// <summary>
		/// Returns true for null and "", but false for whitespace such as " ".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsNullOrEmptyText(object text)
		{
			return string.IsNullOrEmpty((string)text);
		}
		/// <summary>
		/// The expression helpers below return Expression nodes typed as object, and each one casts
		/// its operands back to Expression. Nodes built with this parameter can be combined by the
		/// call, field, convert, equal, not and AndAlso helpers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateParameterExpression(Type type, object name)
		{
			return Expression.Parameter(type, (string)name);
		}
		/// <summary>
		/// The arguments must be an actual Expression[] array. Expression.Call throws
		/// ArgumentException if their count or types do not match the method's parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateCallExpression(object instance, object method, object arguments)
		{
			return Expression.Call((Expression)instance, (MethodInfo)method, (Expression[])arguments);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBoxSerialNumber(object search)
		{
			return ((BoxSearchModel)search).SerialNumber;
		}
		/// <summary>
		/// Containment is ordinal and case-sensitive. To match without regard to case, lower both
		/// sides with ToLowerText first. An empty value always yields true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringContains(object text, object value)
		{
			return ((string)text).Contains((string)value);
		}
		/// <summary>
		/// Expression.Not is a logical negation on bool operands and a bitwise complement on
		/// integer operands.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateNotExpression(object operand)
		{
			return Expression.Not((Expression)operand);
		}
		/// <summary>
		/// Turns a RuntimeFieldHandle into a FieldInfo so that CreateFieldExpression can build a
		/// field-access node from it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFieldFromHandle(RuntimeFieldHandle handle)
		{
			return FieldInfo.GetFieldFromHandle(handle);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateFieldExpression(object instance, object field)
		{
			return Expression.Field((Expression)instance, (FieldInfo)field);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBoxSearchName(object search, object name)
		{
			((BoxSearchModel)search).Name = (string)name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBoxSearchSerialNumber(object search, object serialNumber)
		{
			((BoxSearchModel)search).SerialNumber = (string)serialNumber;
		}
		/// <summary>
		/// ToLower uses the current culture, so results can vary by machine. In the Turkish
		/// culture, for instance, "I" lowers to a dotless i.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToLowerText(object text)
		{
			return ((string)text).ToLower();
		}
		/// <summary>
		/// Each Clear setter here and below writes one flag on the settings object. Nothing ties
		/// the flags together, so each one has to be set separately.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClearUser(object settings, bool value)
		{
			((DownloadProjectSettingsInfo)settings).ClearUser = value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClearDataStore(object settings, bool value)
		{
			((DownloadProjectSettingsInfo)settings).ClearDataStore = value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClearRecipe(object settings, bool value)
		{
			((DownloadProjectSettingsInfo)settings).ClearRecipe = value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClearRw(object settings, bool value)
		{
			((DownloadProjectSettingsInfo)settings).ClearRw = value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClearSamplingAndAlarming(object settings, bool value)
		{
			((DownloadProjectSettingsInfo)settings).ClearSamplingAndAlarming = value;
		}
		/// <summary>
		/// Expression.Convert throws InvalidOperationException when no conversion exists from the
		/// operand's type to the target type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateConvertExpression(object operand, Type type)
		{
			return Expression.Convert((Expression)operand, type);
		}
		/// <summary>
		/// Expression.Equal throws InvalidOperationException when the two operand types have no
		/// equality operator between them. CreateConvertExpression can bring the operands to a
		/// common type first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateEqualExpression(object left, object right)
		{
			return Expression.Equal((Expression)left, (Expression)right);
		}
		/// <summary>
		/// AndAlso short-circuits, so the right operand is not evaluated when the left one is
		/// false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateAndAlsoExpression(object left, object right)
		{
			return Expression.AndAlso((Expression)left, (Expression)right);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetOptionalBoxCount(object boxes)
		{
			return ((ReadOnlyContinuousCollection<OptionalBoxInfo>)boxes).Count;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetOptionalBoxSelected(object box, bool value)
		{
			((OptionalBoxInfo)box).IsSelected = value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOptionalBox(object box)
		{
			return ((OptionalBoxInfo)box).Box;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetBoxHmiProductId(object box)
		{
			return ((Box)box).HmiProductId;
		}
		/// <summary>
		/// String concatenation treats a null piece as empty, so ("a", null, "b", "c") gives "abc".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatFourStrings(object first, object second, object third, object fourth)
		{
			return (string)first + (string)second + (string)third + (string)fourth;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LogError(object message)
		{
			LoggingService.Error(message);
		}
		/// <summary>
		/// Returns -1 when the value is absent, and passing -1 to SubstringFrom throws
		/// ArgumentOutOfRangeException. For "C:\dir\file.txt" and "." it returns 11, and
		/// SubstringFrom with 11 then gives ".txt".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int LastIndexOfText(object text, object value)
		{
			return ((string)text).LastIndexOf((string)value);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SubstringFrom(object text, int startIndex)
		{
			return ((string)text).Substring(startIndex);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatThreeStrings(object first, object second, object third)
		{
			return (string)first + (string)second + (string)third;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTextLength(object text)
		{
			return ((string)text).Length;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatTwoStrings(object first, object second)
		{
			return (string)first + (string)second;
		}
		/// <summary>
		/// Returns both files and directories as full paths, one level deep. An empty directory
		/// yields an empty array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileSystemEntries(object path)
		{
			return Directory.GetFileSystemEntries((string)path);
		}
		/// <summary>
		/// Creates any missing parent directories too. If the directory already exists, it returns
		/// its DirectoryInfo without error.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDirectory(object path)
		{
			return Directory.CreateDirectory((string)path);
		}
		/// <summary>
		/// The two-argument File.Copy never overwrites: an existing destination throws IOException,
		/// so an existing file must be removed with DeleteFile first if it is to be replaced.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyFile(object source, object destination)
		{
			File.Copy((string)source, (string)destination);
		}
		/// <summary>
		/// Returns a new disposable hasher. ComputeHash can be called on it repeatedly, and each
		/// call hashes its own input from scratch.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateMd5()
		{
			return MD5.Create();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUtf8Encoding()
		{
			return Encoding.UTF8;
		}
		/// <summary>
		/// Encoding.UTF8.GetBytes writes no byte order mark, so "abc" becomes exactly three bytes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object EncodeText(object encoding, object text)
		{
			return ((Encoding)encoding).GetBytes((string)text);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ComputeHashOfBytes(object algorithm, object data)
		{
			return ((HashAlgorithm)algorithm).ComputeHash((byte[])data);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFolderName(object folder, object name)
		{
			((FolderDescriptorModel)folder).Name = (string)name;
		}
		/// <summary>
		/// Lists only the files directly inside the directory, not those in subdirectories.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFiles2(object directory)
		{
			return ((DirectoryInfo)directory).GetFiles();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileSystemName(object info)
		{
			return ((FileSystemInfo)info).Name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFileName(object file, object name)
		{
			((FileDescriptorModel)file).Name = (string)name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFileMd5(object file, object md5)
		{
			((FileDescriptorModel)file).Md5 = (string)md5;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSubDirectoriesWithOption(object directory, object searchPattern, SearchOption option)
		{
			return ((DirectoryInfo)directory).GetDirectories((string)searchPattern, option);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFolderName(object folder)
		{
			return ((FolderDescriptorModel)folder).Name;
		}
		/// <summary>
		/// The stream returned by File.OpenRead should be disposed through DisposeObject once
		/// ComputeHashOfStream has read it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object OpenReadStream(object path)
		{
			return File.OpenRead((string)path);
		}
		/// <summary>
		/// Hashes the stream from its current position to the end, so a stream that has already
		/// been read part way yields a different digest.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ComputeHashOfStream(object algorithm, object stream)
		{
			return ((HashAlgorithm)algorithm).ComputeHash((Stream)stream);
		}
		/// <summary>
		/// BitConverter.ToString writes uppercase hex pairs joined by dashes, so the bytes 0x0A and
		/// 0xFF give "0A-FF". ReplaceText with "-" and "" then gives "0AFF", and a 16-byte MD5
		/// digest becomes 32 characters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToHexString(object data)
		{
			return BitConverter.ToString((byte[])data);
		}
		/// <summary>
		/// string.Replace throws ArgumentException when oldValue is empty. A null newValue removes
		/// every match.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReplaceText(object text, object oldValue, object newValue)
		{
			return ((string)text).Replace((string)oldValue, (string)newValue);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object exception)
		{
			return ((Exception)exception).Message;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetFpgPid(object info)
		{
			return ((FPGHelper.FpgInfo)info).PID;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static PackageRule GetFpgPackageRule(object info)
		{
			return ((FPGHelper.FpgInfo)info).PackageRule;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToXName(object name)
		{
			return (XName)(string)name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LoadHwIndexConfig(object element)
		{
			return HwIndexConfig.Load((XElement)element);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHwIndexName(object config)
		{
			return ((HwIndexConfig)config).Name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBaseDirectory()
		{
			return PathManager.BaseDirectory;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProductInformation()
		{
			return FenviDor.Fs.ProductInformation;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOemName(object productInformation)
		{
			return ((IProductInformation)productInformation).OemName;
		}
		/// <summary>
		/// Reads the same HMIConfig.Name property as GetHmiConfigName.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHmiConfigLabel(object config)
		{
			return ((HMIConfig)config).Name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHmiConfigSubType(object config)
		{
			return ((HMIConfig)config).SubType;
		}
		/// <summary>
		/// The != operator compares ordinally and treats two nulls as equal. Unlike StringEquals,
		/// it does not throw on a null first argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringNotEquals(object text, object other)
		{
			return (string)text != (string)other;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RaiseViewLoaded(object target, object view)
		{
			((CloudDownloadViewModel)target).OnViewLoaded(view);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsOptionalBoxSelected(object box)
		{
			return ((OptionalBoxInfo)box).IsSelected;
		}
		/// <summary>
		/// Together with SetVerifyPassword, GetFboxSerialNumber and SetVerifySerialNumber, this
		/// lets a ServerPasswordVerifyDto be filled from an optional box and its Box.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOptionalBoxPassword(object box)
		{
			return ((OptionalBoxInfo)box).Password;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVerifyPassword(object request, object password)
		{
			((ServerPasswordVerifyDto)request).Password = (string)password;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFboxSerialNumber(object box)
		{
			return ((Box)box).SerialNumber;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVerifySerialNumber(object request, object serialNumber)
		{
			((ServerPasswordVerifyDto)request).SerialNumber = (string)serialNumber;
		}
		/// <summary>
		/// Returns null when the element has no such attribute. GetXmlAttributeValue then throws on
		/// that null, so the result needs checking between the two calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetXmlAttribute(object element, object name)
		{
			return ((XElement)element).Attribute((XName)name);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetXmlAttributeValue(object attribute)
		{
			return ((XAttribute)attribute).Value;
		}
		/// <summary>
		/// Convert.ToInt32 returns 0 for null, throws FormatException for text such as "12a", and
		/// throws OverflowException beyond the int range, for example "3000000000".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ParseInt(object text)
		{
			return Convert.ToInt32((string)text);
		}
		/// <summary>
		/// Returns the first child element with that name, or null when there is none.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetXmlElement(object container, object name)
		{
			return ((XContainer)container).Element((XName)name);
		}
	}
}
