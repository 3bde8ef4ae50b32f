#region Using Statements

using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Rules;

#endregion

namespace FenviDor.Hmi.Transform.Fd2000.UserInterface
{
    /// <summary>
    ///   Object that holds the source project file and the target directory of a transformation.
    /// </summary>
    [Serializable]
    public class TransformationBrowserInfo : BusinessBase<TransformationBrowserInfo>
    {
        /// <summary>
        /// Property to represent the <see cref="SourceProjectFileName"/> data member.
        /// </summary>
        public static readonly PropertyInfo<String> SourceProjectFileNameProperty =
            RegisterProperty<String>(
                c => c.SourceProjectFileName);

        /// <summary>
        /// Property to represent the <see cref="TargetDirectory"/> data member.
        /// </summary>
        public static readonly PropertyInfo<String> TargetDirectoryProperty =
            RegisterProperty<String>(
                c => c.TargetDirectory);

        /// <summary>
        ///   Gets or sets the source project file name to be used in the transformation.
        ///   /// </summary>
        ///   <value>
        ///   The name of the source project file.
        ///   /// </value>
        public String SourceProjectFileName
        {
            get
            {
                return this.GetProperty(SourceProjectFileNameProperty);
            }
            set
            {
                // SetProperty raises change notification and re-runs the rules for this property.
                // The dialog's error display therefore updates as the user types.
                this.SetProperty(
                    SourceProjectFileNameProperty,
                    value);
            }
        }

        /// <summary>
        ///   Gets or sets the directory where the generated files will be put.
        ///   /// </summary>
        ///   <value>
        ///   The name of the destination directory.
        ///   /// </value>
        public String TargetDirectory
        {
            get
            {
                return this.GetProperty(TargetDirectoryProperty);
            }
            set
            {
                this.SetProperty(
                    TargetDirectoryProperty,
                    value);
            }
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="TransformationBrowserInfo"/> object.
        /// </summary>
        /// <returns>A reference to the created  the <see cref="TransformationBrowserInfo"/>.</returns>
        [NotNull]
        public static TransformationBrowserInfo Create()
        {
            // Goes through the data portal rather than the private constructor so the object
            // starts as new and runs its create logic. The constructor is private to force callers
            // through here.
            return DataPortal.Create<TransformationBrowserInfo>();
        }

        /// <summary>
        /// Called when creating a new transformation browser info.
        /// </summary>
        private TransformationBrowserInfo()
        {
            // Force to use Create to get a new object.
        }

        /// <summary>
        /// Add validation rules for the <see cref="TransformationBrowserInfo"/> object.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Keep the base call first so any rules registered by the base class remain in place.
            base.AddBusinessRules();

            // Required has the default priority, which is lower than 2, so it runs first. An empty
            // file name gets the "required" message instead of the "not valid" one.
            this.BusinessRules.AddRule(
                new Csla.Rules.CommonRules.Required(
                    SourceProjectFileNameProperty,
                    () =>
                        FenviDor.Services.Fs.StringParser.Parse("${res:Trans_SourceProjectFileNameRequiredMessage}")));

            // Priority 2 lets this rule run after the Required check. Without it, an empty value
            // could be reported as an invalid path.
            this.BusinessRules.AddRule(
                new PathRule(
                    SourceProjectFileNameProperty,
                    () =>
                        FenviDor.Services.Fs.StringParser.Parse("${res:Trans_SourceProjectFileNameNotValid}")) {
                             Priority = 2 
                         });

            // The destination folder follows the same order: it must be given first, and only then
            // checked as a directory.
            this.BusinessRules.AddRule(
                new Csla.Rules.CommonRules.Required(
                    TargetDirectoryProperty,
                    () =>
                        FenviDor.Services.Fs.StringParser.Parse("${res:Trans_DestinationFolderRequiredMessage}")));

            // Priority 2 keeps the directory check behind the Required rule for the same reason as
            // the file name check.
            this.BusinessRules.AddRule(
                new DirectoryRule(
                    TargetDirectoryProperty,
                    () =>
                        FenviDor.Services.Fs.StringParser.Parse("${res:Trans_DestinationFolderNotValid}")) {
                             Priority = 2
                         });
        }
    }
}
