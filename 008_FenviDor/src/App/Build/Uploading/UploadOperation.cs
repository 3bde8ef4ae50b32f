/*
 * Uploads by running the packager's compile tools on the calling thread, passing the upload
 * switch, the product's ValneNixName and the culture options. A null result means success.
 * Otherwise the returned error is shown as a plain message, or as a handled exception when it
 * carries one. IsUploading is true only while Upload runs and is lowered on both the success and
 * the error path.
 */
using System;

using FenviDor.Asynchronous;
using FenviDor.Build.Operations;
using FenviDor.Hmi;
using FenviDor.Options;
using Torvoto.Annotations;
using Torvoto.Services;
using ProjectPackaging;

namespace App.Build.Uploading
{
	internal class UploadOperation : IUploadOperation
    {
        private bool _isUploading;
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;
        private readonly IHmiProductInformation _hmiProductInformation;
        private readonly ICultureOptions _cultureOptions;

        public bool IsUploading
        {
            get { return _isUploading; }
            private set { _isUploading = value; }
        }

        /// <summary>
        /// This argument string is passed to CompileTools on every upload.
        /// </summary>
        [NotNull]
        private const string UploadParameters = "-u";

        public UploadOperation( [NotNull] IMessageService messageService,
                               [NotNull] IStringParser stringParser,
                               [NotNull] IHmiProductInformation hmiProductInformation,
                               [NotNull] ICultureOptions cultureOptions)
        {
            if (messageService == null)
                throw new ArgumentNullException("messageService");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (hmiProductInformation == null)
                throw new ArgumentNullException("hmiProductInformation");
            if (cultureOptions == null)
                throw new ArgumentNullException("cultureOptions");
            _messageService = messageService;
            _stringParser = stringParser;
            _hmiProductInformation = hmiProductInformation;
            _cultureOptions = cultureOptions;
        }

        #region IUploadOperation 成员

        public void Upload()
        {
            IsUploading = true;
            var error = ProjectPackager.CompileTools(UploadParameters,
                                                     _stringParser,
                                                     _hmiProductInformation.ValneNixName,
                                                     _cultureOptions);
            // A null Error means the tools succeeded, so the flag is lowered and no message is
            // shown.
            if (error == null)
            {
                IsUploading = false;
                return;
            }

            // An error without an exception is shown as a plain error message; an error with one
            // passes the exception to ShowHandledException along with the message.
            if (error.Exception == null)
            {
                _messageService.ShowError(error.Message);
            }
            else
            {
                _messageService.ShowHandledException(error.Exception, error.Message);
            }
            IsUploading = false;
        }

        #endregion

    }
}
