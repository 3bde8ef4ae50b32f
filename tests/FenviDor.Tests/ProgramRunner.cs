using System;
using System.IO;
using System.Reflection;
using Xunit;

// Programs change process-wide state (working folder, console, display): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenviDor.Tests
{
    /// <summary>Runs a standalone program's own Main in this process and captures what it prints.</summary>
    internal static class ProgramRunner
    {
        public static int Run(Assembly program, string[] args, out string output, out string error)
        {
            var oldOut = Console.Out;
            var oldErr = Console.Error;
            var o = new StringWriter();
            var e = new StringWriter();
            Console.SetOut(o);
            Console.SetError(e);
            try
            {
                var result = program.EntryPoint.Invoke(null, new object[] { args });
                return result is int code ? code : 0;
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldErr);
                output = o.ToString();
                error = e.ToString();
            }
        }
    }
}
