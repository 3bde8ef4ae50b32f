/*
 * Adds a post-condition to the base start-segment build: after base.Build runs, a null _segTab on
 * startSeg throws ArgumentNullException. Construction and type initialization run the same startup
 * calls as the segment builder.
 */
using System;
using FenviDor.Build.Common.Structs;

namespace SegmentsValidation;

internal abstract class ValidatedSegmentBuilder : Build.Startup.StartSegBuilder
{
    public override void Build(StartSeg startSeg)
    {
        base.Build(startSeg);
        if ((object)startSeg._segTab == null)
        {
            throw new ArgumentNullException("startSeg._segTab");
        }
    }

    internal static void InitializeRuntime()
    {
        Startup2.Bootstrapper.T4Z4e2szQkA05();
    }

    internal static void InitializeStatics()
    {
        Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
    }

    protected ValidatedSegmentBuilder()
    {
        InitializeRuntime();
    }

    static ValidatedSegmentBuilder()
    {
        InitializeStatics();
    }
}
