using FenviDor.Build.Common.Structs;
using System;

namespace Build.Startup
{
    /// <summary>
    /// 工程编译基类
    /// </summary>
    internal abstract class StartSegBuilder : BuildStepBase
    {
        /// <summary>
        /// Overrides should call this first; otherwise a null segment goes unchecked.
        /// </summary>
        public virtual void Build(StartSeg startSeg)
        {
            if (startSeg == null)
            {
                throw new ArgumentNullException("startSeg");
            }
        }
    }
}
