/*
 * log4net renderer that formats an exception into a StringBuilder through
 * ExceptionUtils.DisplayException and then writes the finished text to the log writer in one call.
 */
using log4net.ObjectRenderer;
using System;
using System.IO;
using System.Text;

namespace FenviDor.Services.Logging
{
    #region Using Directives

    #endregion

    public class DetailedExceptionRenderer : IObjectRenderer
    {
        #region Methods

        public void RenderObject(RendererMap rendererMap, object obj, TextWriter writer)
        {
            var e = obj as Exception;
            var message = new StringBuilder();
            ExceptionUtils.DisplayException(e, message);
            writer.Write(message.ToString());
        }

        #endregion
    }
}
