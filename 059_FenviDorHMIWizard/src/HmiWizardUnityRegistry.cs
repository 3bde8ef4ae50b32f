/*
 * Registers this wizard's types in a Unity container. IHmiProjectCreateHandler is registered as a
 * named sequence. A null container throws ArgumentNullException before anything is registered.
 */
using Torvoto.Infrastructure.EnterpriseLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Unity; using Unity.Lifetime;

namespace FenviDor.HMIWizard
{
    public static class HmiWizardUnityRegistry
    {
        public static void Register([NotNull]IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            //注册HmiProjectCreateHandler，这样unity就知道如何处理IEnumerable<HmiProjectCreateHandler>类型，可以用于为CreateHmiProject()提供不同来源的hmiProjectCreateHandlers
            container.RegisterNamedSequence<IHmiProjectCreateHandler>();
        }
    }
}
