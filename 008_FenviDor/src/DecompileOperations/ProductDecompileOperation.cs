using System;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Operations;
using FenviDor.Hmi;
using FenviDor.Options;
using ProjectPackaging;

namespace DecompileOperations
{
	internal class ProductDecompileOperation : IDecompileOperation
	{
		private readonly IMessageService _messageService;
		private readonly IStringParser _stringParser;
		private readonly IHmiProductInformation _hmiProductInformation;
		private readonly ICultureOptions _cultureOptions;

		public bool IsDecompiling { get; private set; }

		/// <summary>
		/// All four arguments are checked before any field is assigned, so a null throws
		/// ArgumentNullException naming the first null parameter.
		/// </summary>
		public ProductDecompileOperation([NotNull] IMessageService messageService, [NotNull] IStringParser stringParser, [NotNull] IHmiProductInformation hmiProductInformation, [NotNull] ICultureOptions cultureOptions)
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

		public void Decompile()
		{
			IsDecompiling = true;
			// The "-u" switch makes the product's tool, named by ValneNixName, unpack the project.
			// A null result means it succeeded.
			var error = ProjectPackager.CompileTools("-u", _stringParser, _hmiProductInformation.ValneNixName, _cultureOptions);
			if (error != null)
			{
				// The handled-exception view receives both the exception and the message; without
				// an exception, only the message is shown.
				if (error.Exception != null)
					_messageService.ShowHandledException(error.Exception, error.Message);
				else
					_messageService.ShowError(error.Message);
			}
			// The flag is cleared only after any error dialog call has returned.
			IsDecompiling = false;
		}
	}
}
