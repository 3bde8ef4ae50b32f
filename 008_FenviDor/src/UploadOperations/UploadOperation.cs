/*
 * Uploads by launching the compiler with the "-u" switch and reports the outcome through the
 * message service. IsUploading stays true only while Upload runs on the calling thread.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Operations;
using FenviDor.Hmi;
using FenviDor.Options;
using Build.Packaging;

namespace UploadOperations
{
    internal class UploadOperation : IUploadOperation
    {
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;
        private readonly IHmiProductInformation _hmiProductInformation;
        private readonly ICultureOptions _cultureOptions;

        /// <summary>
        /// Backing field for IsUploading, written only through its private setter.
        /// </summary>
        private bool _isUploading;

        public bool IsUploading
        {
            get { return _isUploading; }
            private set { _isUploading = value; }
        }

        /// <summary>
        /// Each dependency is checked for null before being stored.
        /// </summary>
        public UploadOperation([NotNull] IMessageService messageService, [NotNull] IStringParser stringParser, [NotNull] IHmiProductInformation hmiProductInformation,
            [NotNull] ICultureOptions cultureOptions)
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

            if (cultureOptions ==  null)
            {
                throw new ArgumentNullException("cultureOptions");
            }

            _messageService = messageService;
            _stringParser = stringParser;
            _hmiProductInformation = hmiProductInformation;
            _cultureOptions = cultureOptions;
        }

        public void Upload()
        {
            // The flag is raised before the synchronous compiler call and cleared on both exit
            // paths.
            IsUploading = true;
            var result = ProjectBuilder.LaunchCompiler("-u", _stringParser, _hmiProductInformation.ValneNixName, _cultureOptions);
            // A null result means nothing is shown to the user; the method clears the flag and
            // returns early.
            if (result == null)
            {
                IsUploading = false;
                return;
            }
            // Any non-null result is shown to the user. One without an exception appears as an
            // error with its message, and one with an exception goes to ShowHandledException
            // together with that message.
            if (result.Exception == null)
            {
                _messageService.ShowError(result.Message);
            }
            else
            {
                _messageService.ShowHandledException(result.Exception, result.Message);
            }

            IsUploading = false;
        }
    }
}
