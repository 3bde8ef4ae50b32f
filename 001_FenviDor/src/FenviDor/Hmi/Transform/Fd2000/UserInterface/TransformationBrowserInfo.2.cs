/*
 * Holds the source project file name and target directory for a transformation as CSLA managed
 * properties, which the rules registered in AddBusinessRules validate. Instances come only from
 * Create through the data portal, because the constructor is private.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Rules;
using FenviDor.Services;
using Csla;
using Csla.Rules.CommonRules;

namespace FenviDor.Hmi.Transform.Fd2000.UserInterface
{
 [Serializable]
 public class TransformationBrowserInfo : BusinessBase<TransformationBrowserInfo>
 {
  public static readonly PropertyInfo<string> SourceProjectFileNameProperty = RegisterProperty<string>(c => c.SourceProjectFileName);

  public string SourceProjectFileName
  {
   get => GetProperty(SourceProjectFileNameProperty);
   set => SetProperty(SourceProjectFileNameProperty, value);
  }

  public static readonly PropertyInfo<string> TargetDirectoryProperty = RegisterProperty<string>(c => c.TargetDirectory);

  public string TargetDirectory
  {
   get => GetProperty(TargetDirectoryProperty);
   set => SetProperty(TargetDirectoryProperty, value);
  }

  [NotNull]
  public static TransformationBrowserInfo Create()
  {
   return DataPortal.Create<TransformationBrowserInfo>();
  }

  private TransformationBrowserInfo()
  {
  }

  protected override void AddBusinessRules()
  {
   base.AddBusinessRules();

   // The Required rules run at the default priority 0, and CSLA skips the priority-2 path and
   // directory checks once a priority-0 rule on that property has failed. An empty value therefore
   // reports only the required message, not also an invalid-path one.
   BusinessRules.AddRule(new Required(SourceProjectFileNameProperty, () => Fs.StringParser.Parse("${res:Trans_SourceProjectFileNameRequiredMessage}")));
   BusinessRules.AddRule(new PathRule(SourceProjectFileNameProperty, () => Fs.StringParser.Parse("${res:Trans_SourceProjectFileNameNotValid}")) { Priority = 2 });
   BusinessRules.AddRule(new Required(TargetDirectoryProperty, () => Fs.StringParser.Parse("${res:Trans_DestinationFolderRequiredMessage}")));
   BusinessRules.AddRule(new DirectoryRule(TargetDirectoryProperty, () => Fs.StringParser.Parse("${res:Trans_DestinationFolderNotValid}")) { Priority = 2 });
  }
 }
}
