/*
 * Base for models fetched from a project directory through the CSLA data portal. Load calls
 * DataPortal.FetchChild, which invokes Child_Fetch with the same directory and monitor arguments,
 * so that signature must keep matching. Child_Fetch stores the directory before calling DoLoad, so
 * overrides can read ProjectDirectory, and the monitor may be null. Child_Update runs the base
 * update before DoSave.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using Csla;
using System.Reflection;

namespace FenviDor.Model
{
    [Serializable]
    public abstract class ProjectModelBase<T> : ProgressModelBase<T>
        where T : ProjectModelBase<T>
    {
        public static readonly PropertyInfo<string> LocationProperty = RegisterProperty<string>(c => c.ProjectDirectory);
        public string ProjectDirectory
        {
            get { return GetProperty(LocationProperty); }
            // The setter is private and uses LoadProperty rather than SetProperty, so the
            // directory is assigned only through the fetch path.
            private set { LoadProperty(LocationProperty, value); }
        }

        public static T Load(string projectDirectory, [CanBeNull] IProgressMonitor progressMonitor)
        {
            return DataPortal.FetchChild<T>(projectDirectory, progressMonitor);
        }

        public static T Load(string projectDirectory)
        {
            return Load(projectDirectory, null);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by the DataPortal")]
        [UsedImplicitly]
        [Obfuscation]
        void Child_Fetch(string projectDirectory, IProgressMonitor progressMonitor)
        {
            ProjectDirectory = projectDirectory;

            DoLoad(progressMonitor);
        }

        protected virtual void DoLoad([CanBeNull]IProgressMonitor progressMonitor)
        {
        }

        public override T Save()
        {
            return SaveCore();
        }

        protected override void Child_Update()
        {
            base.Child_Update();

            DoSave();
        }

        protected virtual void DoSave()
        {
        }

    }
}
