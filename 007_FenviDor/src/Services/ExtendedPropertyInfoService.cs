/*
 * Reads three default flags from the project's HMI configuration on every call, so the answers
 * reflect that configuration as it stands at the time of the call. The constructor only stores the
 * project and rejects null.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Project;

namespace FenviDor.Services
{
    internal class ExtendedPropertyInfoService : IExtendedPropertyInfoService
    {
        #region Private Fields

        private readonly FsProject _fsProject;

        #endregion Private Fields

        public ExtendedPropertyInfoService([NotNull]FsProject project)
        {
            if (project == null)
                throw new ArgumentNullException("project");
            _fsProject = project;
        }

        #region Public Methods

        /// <summary>
        /// Each getter walks HMIConfigInfo.ExtendedPropertyInfo afresh instead of caching any part
        /// of the path.
        /// </summary>
        public bool GetIsDefaultHorizontalSlide()
        {
            return _fsProject.HMIConfigInfo.ExtendedPropertyInfo.IsDefaultHorizontalSlide;
        }

        public bool GetIsDefaultSlowIn()
        {
            return _fsProject.HMIConfigInfo.ExtendedPropertyInfo.IsDefaultSlowIn;
        }

        public bool GetIsDefaultSlowOut()
        {
            return _fsProject.HMIConfigInfo.ExtendedPropertyInfo.IsDefaultSlowOut;
        }

        #endregion Public Methods
    }
}
