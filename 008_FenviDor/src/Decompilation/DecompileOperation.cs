#region Using Directives

using System;
using Build.Packaging;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Operations;
using FenviDor.Hmi;
using FenviDor.Options;

#endregion

namespace Decompilation {
    internal class DecompileOperation : IDecompileOperation {
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;
        private readonly IHmiProductInformation _hmiProductInformation;
        private readonly ICultureOptions _cultureOptions;

        public bool IsDecompiling { get; private set; }


        public DecompileOperation(
            [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser,
            [NotNull] IHmiProductInformation hmiProductInformation, [NotNull] ICultureOptions cultureOptions
            ) {
            // Every dependency is required; a null one throws before any field is assigned.
            if (messageService == null) {
                throw new ArgumentNullException("messageService");
            }

            if (stringParser == null) {
                throw new ArgumentNullException("stringParser");
            }

            if (hmiProductInformation == null) {
                throw new ArgumentNullException("hmiProductInformation");
            }

            if (cultureOptions == null) {
                throw new ArgumentNullException("cultureOptions");
            }

            _messageService = messageService;
            _stringParser = stringParser;
            _hmiProductInformation = hmiProductInformation;
            _cultureOptions = cultureOptions;
        }


        public void Decompile() {
            IsDecompiling = true;

            // The product's ValneNixName goes to the launcher along with the shared parser and
            // culture options, and the call returns an Error describing any failure.
            Error error = ProjectBuilder.LaunchCompiler(
                "-u", _stringParser, _hmiProductInformation.ValneNixName, _cultureOptions
                );

            // A null error means the run succeeded, so nothing is shown.
            if (error == null) {
                IsDecompiling = false;

                return;
            }
            else if (error.Exception == null) {
                _messageService.ShowError(error.Message);
            }
            else {
                _messageService.ShowHandledException(error.Exception, error.Message);
            }

            // The flag is cleared on both failure paths, after the user has been notified.
            IsDecompiling = false;
        }
    }
}
