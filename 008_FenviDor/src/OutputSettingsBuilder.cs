/*
 * Turns component output settings into an OutputCommand. Flag bit 0 marks position output, bit 1
 * marks size output, and the output address is bound through the service container's four
 * arguments.
 */
using Addressing;
using BindingSourceModels;
using BuildContextModels;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Common.OutputSettings;

/// <summary>
///     Builds the runtime command for the output settings of a component.
/// </summary>
internal static class OutputSettingsBuilder
{
    public static OutputCommand BuildOutputSettings([NotNull] this OutputSettingsData obj, [NotNull] BuildContext buildContext)
    {
        var command = new OutputCommand();
        if (!obj.UseOutput)
        {
            // Disabled output still yields a non-null command with nothing set, unlike the
            // operation log builder's null.
            return command;
        }

        OutputSettingsUsageData usage = obj.Usage;
        if (usage == null)
        {
            return command;
        }

        if (usage.OutputPosition)
        {
            // With both position and size enabled, bits 0 and 1 are both set.
            BitHelper.SetBitOn(ref command.OutputFlags, 0);
        }

        if (usage.OutputSize)
        {
            BitHelper.SetBitOn(ref command.OutputFlags, 1);
        }

        var services = (ServiceContainer)buildContext.Services;
        // This binding is made whenever usage data exists, even if neither flag was set.
        command.OutputAddressBinding = AddressBindingFactory.CreateOutputBinding(
            usage.OutputAddress,
            services.ArgumentOne,
            services.ArgumentTwo,
            services.ArgumentThree,
            services.ArgumentFour);

        return command;
    }
}
