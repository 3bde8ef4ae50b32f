/*
 * Runs an FD2000 transform from a menu: Run resolves a Fd2000TransformHandler from the Torvoto IoC
 * container and calls its Transform. An exception from either step is shown to the user through
 * the message service and does not leave the command.
 */
using ICSharpCode.Core;

namespace FenviDor.Hmi.Transform.Fd2000
{
    using System;
    using Torvoto.Infrastructure;
    using Fd2000TransformTool;

    /// <summary>
    /// The transform from FD2000 command.
    /// </summary>
    public class TransformFromFd2000Command : AbstractMenuCommand
    {
        #region Public Methods and Operators

        /// <summary>
        ///   Runs this instance.
        /// </summary>
        public override void Run()
        {
            try
            {
                Torvoto.Infrastructure.IoC.Resolve<Fd2000TransformHandler>().Transform();
            }
            catch (Exception exception)
            {
                // The shown message is the Trans_FD2000_CommandRunException resource, substituted
                // by StringParser when the failure happens.
                FenviDor.Services.Fs.MessageService.ShowHandledException(
                        exception, StringParser.Parse("${res:Trans_FD2000_CommandRunException}"));
            }
        }

        #endregion
    }
}
