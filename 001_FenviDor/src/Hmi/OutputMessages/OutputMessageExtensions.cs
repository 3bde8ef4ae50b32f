using System;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Workbench;
using ICSharpCode.AvalonEdit.Highlighting;
using Fd2000Conversion;

namespace Hmi.OutputMessages
{
	/// <summary>
	///     转换失败的解释。
	/// </summary>
	internal static class OutputMessageExtensions
	{
		/// <summary>
		///     在指定的输出窗口写入日志。
		/// </summary>
		/// <param name="outputCategory">输出窗口分类。</param>
		/// <param name="fileName">文件名称。</param>
		/// <param name="line">行。</param>
		/// <param name="serialNumber">列。</param>
		/// <param name="remark">日志描述。</param>
		public static void AppendLocatedMessage([NotNull]this IOutputCategory outputCategory, [NotNull]string fileName
			, int line, int serialNumber, object remark)
		{
			// remark is not checked because string.Format writes a null remark as empty text.
			if (outputCategory == null) throw new ArgumentNullException("outputCategory");
			if (fileName == null) throw new ArgumentNullException("fileName");

			// For "Main", 12, 3 and "bad" this writes "Main(12,3):bad".
			outputCategory.AppendLine((RichText)string.Format("{0}({1},{2}):{3}", fileName, line, serialNumber, remark));
		}

		/// <summary>
		///     获取指定行的标识，标识为空时在输出窗口写入日志。
		/// </summary>
		/// <param name="transformationContext">转换上下文。</param>
		/// <param name="line">行。</param>
		/// <param name="remark">日志描述。</param>
		public static Guid GetIdAndReport([NotNull]this HmiProjectConverter transformationContext
			, int line, object remark)
		{
			if (transformationContext == null) throw new ArgumentNullException("transformationContext");
			var id = transformationContext.GetWindowGuid(line);

			// The empty id is still returned, so callers must test it. remark has to be a string
			// or null, or the cast throws.
			if (id.IsEmpty())
				transformationContext.OutputCategory.AppendLine((RichText)(string)remark);

			return id;
		}

		/// <summary>
		///     获取指定行的标识，标识为空时在输出窗口写入日志。
		/// </summary>
		/// <param name="transformationContext">转换上下文。</param>
		/// <param name="line">行。</param>
		/// <param name="remark">日志描述。</param>
		public static Guid GetSecondaryIdAndReport([NotNull]this HmiProjectConverter transformationContext
			, int line, object remark)
		{
			if (transformationContext == null) throw new ArgumentNullException("transformationContext");
			// Same as GetIdAndReport, except that the id is a macro's.
			var id = transformationContext.GetMacroGuid(line);

			if (id.IsEmpty())
				transformationContext.OutputCategory.AppendLine((RichText)(string)remark);

			return id;
		}
	}
}
