/*
 * Names three event severities, Warning, Exception and Critical; the enum's default value is
 * Warning.
 */
#region Namespace and Assemblies

using System;

#endregion

namespace FenviDor.Services.EventLog
{
    public enum EnumEventSeverityType
    {
        Warning,
        Exception,
        Critical
    }
}
