/*
 * Uploads the project by running the project tools with the "-u" switch, the HMI product name and
 * the culture options, then reports any error returned. IsUploading is true only while that
 * synchronous call and its error reporting run. A null result means success. An error that carries
 * an exception is shown as a handled exception with its message, and any other error is shown as a
 * plain error message.
 */
namespace UploadOperations
{
    using System;
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.Build.Operations;
    using FenviDor.Hmi;
    using FenviDor.Options;

    internal class UploadOperation : IUploadOperation
    {
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;
        private readonly IHmiProductInformation _hmiProductInformation;
        private readonly ICultureOptions _cultureOptions;

        public bool IsUploading { get; private set; }

        /// <summary>
        /// Each of the four dependencies is checked before any field is assigned, so a null
        /// argument throws ArgumentNullException and leaves no partly built instance.
        /// </summary>
        public UploadOperation(
            [NotNull] IMessageService messageService,
            [NotNull] IStringParser stringParser,
            [NotNull] IHmiProductInformation hmiProductInformation,
            [NotNull] ICultureOptions cultureOptions)
        {
            if (messageService == null)
            {
                throw new ArgumentNullException(nameof(messageService));
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException(nameof(stringParser));
            }

            if (hmiProductInformation == null)
            {
                throw new ArgumentNullException(nameof(hmiProductInformation));
            }

            if (cultureOptions == null)
            {
                throw new ArgumentNullException(nameof(cultureOptions));
            }

            _messageService = messageService;
            _stringParser = stringParser;
            _hmiProductInformation = hmiProductInformation;
            _cultureOptions = cultureOptions;
        }

        public void Upload()
        {
            IsUploading = true;
            // RunTools blocks until the tools finish. A null return is treated as success and
            // needs no message.
            var error =
                ProjectValidator.RunTools("-u", _stringParser, _hmiProductInformation.ValneNixName, _cultureOptions);
            if (error == null)
            {
                IsUploading = false;
                return;
            }

            // Errors without an exception only have their message shown. Errors with one are
            // passed on with the exception for handled-exception display.
            if (error.Exception == null)
            {
                _messageService.ShowError(error.Message);
            }
            else
            {
                _messageService.ShowHandledException(error.Exception, error.Message);
            }

            // On the error path the flag is cleared only after the message has been shown.
            IsUploading = false;
        }
    }
}
