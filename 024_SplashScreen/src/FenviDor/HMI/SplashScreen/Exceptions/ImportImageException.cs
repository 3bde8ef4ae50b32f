/*
 * Defines a parameterless exception for a splash image that cannot be imported.
 */
using System;

namespace FenviDor.HMI.SplashScreen.Exceptions
{
    /// <summary>
    /// 导入图片失败异常
    /// </summary>
    public class ImportImageException : Exception
    {
        public ImportImageException() : base()
        { }
    }
}
