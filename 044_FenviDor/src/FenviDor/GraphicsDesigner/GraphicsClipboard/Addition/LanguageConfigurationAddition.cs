/*
 * Takes a serializable snapshot of the project's language configuration items through
 * AsSerializable when it is constructed, and exposes them through Configurations.
 */
namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    using System;
    using System.Collections.Generic;
    using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Project;

    [Serializable]
    public class LanguageConfigurationAddition : ILanguageConfigurationAddition
    {
        public LanguageConfigurationAddition(IHmiProject projectContext)
        {
            // projectContext is dereferenced without a check, so a null argument ends in
            // NullReferenceException.
            this.Configurations = projectContext.Services.LanguageConfigurationService.Configurations.AsSerializable();
        }

        public IEnumerable<ILanguageConfigItem> Configurations { get; private set; }
    }
}
