/*
 * Converts the configuration's hosted items into an item registry through the object factory. Any
 * failure in that step, including a wrong result type, is rethrown as a build exception located at
 * the PLC control tab under the configurations root.
 */
namespace App.Configurations
{
    internal class PlcControlBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [Torvoto.Annotations.NotNull]
        public App.Serialization.Collections.ItemRegistry Build([Torvoto.Annotations.NotNull] BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }
            try
            {
                // The cast expects the factory to return an ItemRegistry; any other type throws
                // InvalidCastException, which the catch below also turns into a BuildException.
                return (App.Serialization.Collections.ItemRegistry)(ObjectFactory.Create(buildContext.Services.Configuration.HostedItems, buildContext));
            }
            catch (System.Exception)
            {
                var exception = new BuildException();
                exception.AddTabLocation(FenviDor.Hmi.Models.Configurations.HmiConfigurationLocationTable.PLCControl);
                exception.AddIdentityLocation(FenviDor.Hmi.Locating.RootLocationTable.Configurations);
                throw exception;
            }
        }
    }
}
