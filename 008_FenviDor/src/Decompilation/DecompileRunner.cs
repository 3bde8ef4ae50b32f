/*
 * Runs one external call with the fixed "-u" argument, the string parser, the product's
 * ValneNixName and the culture options, then reports any returned Error through the message
 * service. A busy flag stays set for the span of that call. A null Error means success, and then
 * nothing is shown.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Operations;
using FenviDor.Hmi;
using FenviDor.Options;

namespace Decompilation
{
    internal class DecompileRunner : IDecompileOperation
    {
        private readonly IMessageService messageService;
        private readonly IStringParser stringParser;
        private readonly IHmiProductInformation hmiProductInformation;
        private readonly ICultureOptions cultureOptions;
        private bool isDecompiling;

        public bool IsDecompiling
        {
            get { return isDecompiling; }
            private set { isDecompiling = value; }
        }

        /// <summary>
        /// Every dependency is required: a null argument throws ArgumentNullException naming it,
        /// before any field is set.
        /// </summary>
        public DecompileRunner([NotNull] IMessageService messageService, [NotNull] IStringParser stringParser, [NotNull] IHmiProductInformation hmiProductInformation, [NotNull] ICultureOptions cultureOptions)
        {
            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if (hmiProductInformation == null)
            {
                throw new ArgumentNullException("hmiProductInformation");
            }

            if (cultureOptions == null)
            {
                throw new ArgumentNullException("cultureOptions");
            }

            this.messageService = messageService;
            this.stringParser = stringParser;
            this.hmiProductInformation = hmiProductInformation;
            this.cultureOptions = cultureOptions;
        }

        public void Decompile()
        {
            // The flag is raised before the call, so anything reading the property sees that work
            // is in progress.
            IsDecompiling = true;

            Error error = CuxEfEOVCCumjmI57Bq.Utl0lYO7LkKvd35TTHK.HsYPfAJ3M5("-u", stringParser, hmiProductInformation.ValneNixName, cultureOptions);

            if (error == null)
            {
                IsDecompiling = false;
                return;
            }

            // An Error carrying an Exception is shown as a handled exception together with its
            // message; otherwise only the message text is shown as an error.
            if (error.Exception != null)
            {
                messageService.ShowHandledException(error.Exception, error.Message);
            }
            else
            {
                messageService.ShowError(error.Message);
            }

            // The flag is cleared on both paths: the early success return and here, after
            // reporting.
            IsDecompiling = false;
        }
    }
}
