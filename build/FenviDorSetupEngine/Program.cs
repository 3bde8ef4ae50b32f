// The setup example: does the part of the WiX Burn engine (the host of the setup's bootstrapper application, which is not
// rebuilt) for that application and no more. It loads the application named in its config, hands it the command's
// action, its display (Burn's: full, or none with /quiet, passive with /passive) and the bundle's variables, runs the detect, plan and apply that the application asks for, and reports success,
// or failure when an install's folder is missing (there are no packages to lay down here), then shuts it down.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FenviDorSetupEngine
{
    internal sealed class Program : IBootstrapperEngine
    {
        private const int MoreData = unchecked((int)0x800700EA);
        private const int NotFound = unchecked((int)0x80070490);
        private const int FileNotFound = unchecked((int)0x80070002);

        private readonly Dictionary<string, string> variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly BlockingCollection<Action> steps = new BlockingCollection<Action>();
        private readonly LaunchAction action;
        private readonly Display display;
        private IBootstrapperApplication application;
        private int exitCode;

        private Program(LaunchAction action, Display display)
        {
            this.action = action;
            this.display = display;
        }

        /// <summary>FenviDorSetupEngine [/quiet|/passive] install|uninstall &lt;install folder&gt; [Variable=value ...]</summary>
        private static int Main(string[] args)
        {
            // As Burn: a full display (a double-clicked setup, an uninstall from the control panel) unless a switch says otherwise.
            var display = args.Contains("/quiet", StringComparer.OrdinalIgnoreCase) ? Display.None
                : args.Contains("/passive", StringComparer.OrdinalIgnoreCase) ? Display.Passive : Display.Full;
            args = args.Where(a => !new[] { "/quiet", "/passive" }.Contains(a, StringComparer.OrdinalIgnoreCase)).ToArray();
            if (args.Length < 2 || !Enum.TryParse(args[0], true, out LaunchAction action) || (action != LaunchAction.Install && action != LaunchAction.Uninstall))
            {
                Console.Error.WriteLine("usage: FenviDorSetupEngine [/quiet|/passive] install|uninstall <install folder> [Variable=value ...]");
                return 1;
            }
            var engine = new Program(action, display);
            engine.variables["InstallFolder"] = args[1];
            foreach (var pair in args.Skip(2).Select(a => a.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
                engine.variables[pair[0]] = pair[1];
            return engine.Run();
        }

        private int Run()
        {
            object command = new Command();
            typeof(Command).GetField("action", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(command, action);
            typeof(Command).GetField("display", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(command, display);
            var unboxed = (Command)command;
            application = new BootstrapperApplicationFactory().Create(this, ref unboxed);
            steps.Add(() => application.OnStartup());
            foreach (var step in steps.GetConsumingEnumerable())
                step();
            application.OnShutdown();
            Console.WriteLine("{0} ({1} display) ended with {2}", action, display, exitCode);
            return exitCode;
        }

        public void Detect(IntPtr hwndParent) => steps.Add(() =>
        {
            application.OnDetectBegin(action == LaunchAction.Uninstall, 0);
            application.OnDetectComplete(0);
        });

        public void Plan(LaunchAction launchAction) => steps.Add(() =>
        {
            application.OnPlanBegin(0);
            application.OnPlanComplete(0);
        });

        public void Apply(IntPtr hwndParent) => steps.Add(() =>
        {
            application.OnApplyBegin();
            var status = action == LaunchAction.Install && !Directory.Exists(Format("[InstallFolder]")) ? FileNotFound : 0;
            application.OnApplyComplete(status, ApplyRestart.None);
        });

        public void Quit(int dwExitCode) => steps.Add(() =>
        {
            exitCode = dwExitCode;
            steps.CompleteAdding();
        });

        public void Log(LogLevel level, string wzMessage) => Console.WriteLine("[{0}] {1}", level, wzMessage);

        /// <summary>[Name] becomes the variable's value, an unknown one nothing, as Burn formats.</summary>
        private string Format(string text) => Regex.Replace(text, @"\[(\w+)\]", m => variables.TryGetValue(m.Groups[1].Value, out var value) ? value : "");

        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            var formatted = Format(wzIn);
            if (formatted.Length + 1 > pcchOut)
            {
                pcchOut = formatted.Length;
                return MoreData;
            }
            wzOut.Clear().Append(formatted);
            pcchOut = formatted.Length;
            return 0;
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            if (!variables.TryGetValue(wzVariable, out var value))
                return NotFound;
            if (wzValue == IntPtr.Zero || value.Length + 1 > pcchValue)
            {
                pcchValue = value.Length + 1;
                return MoreData;
            }
            var chars = (value + "\0").ToCharArray();
            Marshal.Copy(chars, 0, wzValue, chars.Length);
            return 0;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue) => variables[wzVariable] = Marshal.PtrToStringUni(wzValue);

        public void EvaluateCondition(string wzCondition, out bool pf) => throw new NotSupportedException();
        public void CloseSplashScreen() { }
        public int Elevate(IntPtr hwndParent) => 0;
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();
        public void GetPackageCount(out int pcPackages) => pcPackages = 0;
        public int GetVariableNumeric(string wzVariable, out long pllValue) { pllValue = 0; return NotFound; }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return NotFound; }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) => throw new NotSupportedException();
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => pnResult = 0;
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => pnResult = 0;
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
        public void SetVariableNumeric(string wzVariable, long llValue) => variables[wzVariable] = llValue.ToString();
        public void SetVariableVersion(string wzVariable, long qwValue) => variables[wzVariable] = Engine.LongToVersion(qwValue).ToString();
    }
}
