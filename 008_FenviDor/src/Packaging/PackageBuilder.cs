using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ICSharpCode.SharpDevelop;
using Torvoto.Annotations;
using FenviDor.Options;
using Torvoto.Services;
using Torvoto;
using Asynchronous = FenviDor.Asynchronous;

namespace Packaging
{
    /// <summary>
    /// Contains methods to handle the build process.
    /// </summary>
    internal static class PackageBuilder
    {
        /// <summary>
        /// Zips the project asynchronously.
        /// </summary>
        /// <param name="projectDirectory">The project directory.</param>
        /// <param name="decompilePassword">The decompile password.</param>
        /// <param name="fileSystem">The file system.</param>
        /// <param name="stringParser">The string parser.</param>
        /// <returns>An <see cref="Error"/> describing the failure or <c>null</c>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<Asynchronous.Error> CreatePackageAsync([NotNull] DirectoryName projectDirectory, [NotNull] String decompilePassword, [NotNull] IFileSystem fileSystem, [NotNull] IStringParser stringParser)
        {
            try
            {
                // Awaiting inside the try makes a failure in the asynchronous zip arrive here as
                // an exception, so it is filtered the same way as in the synchronous path.
                await OutputPadActivator.U68gDpc7js(projectDirectory, decompilePassword, fileSystem, stringParser);
                return null;
            }
            catch (Exception ex)
            {
                // Only I/O and invalid-operation failures become a localized zip error. Any other
                // exception is rethrown unchanged so that unexpected faults still surface to the
                // caller.
                if (ex is System.IO.IOException || ex is InvalidOperationException)
                {
                    return new Asynchronous.Error(stringParser.Parse("${res:Build_ZipFailed}"), ex);
                }
                throw;
            }
        }

        /// <summary>
        /// Zips the project.
        /// </summary>
        /// <param name="projectDirectory">The project directory.</param>
        /// <param name="decompilePassword">The decompile password.</param>
        /// <param name="fileSystem">The file system.</param>
        /// <param name="stringParser">The string parser.</param>
        /// <returns>An <see cref="Error"/> describing the failure or <c>null</c>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        public static Asynchronous.Error ZipProject([NotNull] DirectoryName projectDirectory, [NotNull] string decompilePassword, [NotNull] IFileSystem fileSystem, [NotNull] IStringParser stringParser)
        {
            try
            {
                OutputPadActivator.VkDgpYShsn(projectDirectory, decompilePassword, fileSystem, stringParser);
                return null;
            }
            catch (Exception ex)
            {
                // Uses the same filter and resource key as the asynchronous variant, so both entry
                // points report a failed zip with the same message.
                if (ex is System.IO.IOException || ex is InvalidOperationException)
                {
                    return new Asynchronous.Error(stringParser.Parse("${res:Build_ZipFailed}"), ex);
                }
                throw;
            }
        }

        /// <summary>
        /// Packages the project.
        /// </summary>
        /// <param name="projectDirectory">The project directory.</param>
        /// <param name="stringParser">The string parser.</param>
        /// <returns>An <see cref="Error"/> describing the failure or <c>null</c>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        public static Asynchronous.Error PackageProject([NotNull] DirectoryName projectDirectory, [NotNull] IStringParser stringParser)
        {
            // Checked before the try block because the catch handler needs stringParser to build
            // its message. A null here fails at once rather than inside the handler.
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            try
            {
                OutputPadActivator.HCCgeFRy30(projectDirectory);
            }
            catch (InvalidOperationException ex)
            {
                return new Asynchronous.Error(stringParser.Parse("${res:Build_PackageFailed}"), ex);
            }

            return null;
        }

        /// <summary>
        /// Starts ValneNix module.
        /// </summary>
        /// <param name="mainConfigFileName">The name of the main configuration file.</param>
        /// <param name="stringParser">The string parser.</param>
        /// <param name="configFileName">The config file name.</param>
        /// <param name="cultureOptions">The culture options.</param>
        /// <returns>An <see cref="Error"/> describing the failure or <c>null</c>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        public static Asynchronous.Error OpenValneNix(object mainConfigFileName, [NotNull] IStringParser stringParser, object configFileName, [NotNull] ICultureOptions cultureOptions)
        {
            string callParameters;

            // Both arguments are validated outside the try block. Otherwise the catch-all below
            // would wrap the ArgumentNullException, and then fail itself while formatting with a
            // null parser.
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if (cultureOptions == null)
            {
                throw new ArgumentNullException("cultureOptions");
            }

            try
            {
                if (FenviDor.Services.Fs.ProductInformation.IsOem)
                {
                    // Only OEM names "105" and "113" keep the " -b" switch; any other OEM build
                    // launches without it, while non-OEM builds always pass it.
                    if (FenviDor.Services.Fs.ProductInformation.OemName == "105"
                        || FenviDor.Services.Fs.ProductInformation.OemName == "113")
                    {
                        // With a main config file "main.cfg" and language code "de", the arguments
                        // become "main.cfg -c de -b".
                        callParameters = (string)mainConfigFileName + " -c " + cultureOptions.CurrentLanguage.Code + " -b";
                    }
                    else
                    {
                        callParameters = (string)mainConfigFileName + " -c " + cultureOptions.CurrentLanguage.Code;
                    }
                }
                else
                {
                    callParameters = (string)mainConfigFileName + " -c " + cultureOptions.CurrentLanguage.Code + " -b";
                }

                // The assembled string is handed over as a single argument line.
                // mainConfigFileName is concatenated without quoting, so a path containing spaces
                // reaches the tool unquoted.
                OutputPadActivator.mRMg7u7ecP(callParameters);

                return null;
            }
            catch (Exception ex)
            {
                // Any exception from building the arguments or from launching the tool becomes an
                // error here. This includes a cast failure when mainConfigFileName is not a
                // string. The message names configFileName, not mainConfigFileName.
                return new Asynchronous.Error(stringParser.Format("${res:Build_OpenValneNixFailed}", new object[] { configFileName }), ex);
            }
        }
    }
}
