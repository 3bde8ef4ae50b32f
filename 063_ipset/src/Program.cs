/*
 * Command-line entry that dispatches setsubip and querystatus to IPHelper; usage errors exit with
 * 1, exceptions with -1, and other finished paths with 0.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace ipset
{
    class Program
    {
        static int Main(string[] args)
        {
            try
            {
                IPHelper iph = new IPHelper();
                // Two arguments pass this check, but setsubip also reads args[2]; with only two,
                // that read throws and the catch returns -1.
                if (args.Length < 2)
                {
                    var codeBase = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
                    var programPath = System.IO.Path.GetFileName(Uri.UnescapeDataString(codeBase.Path));
                    Console.WriteLine("usage: {0} <command>\n" + 
                        "setsubip <ip> <mask> [interface description to match]\n" + 
                        "querystatus <interface description>\n", programPath);
                    return 1;
                }
                var command = args[0];
                if (command == "setsubip")
                {
                    var ip = args[1];
                    var mask = args[2];
                    var desc = args.ElementAtOrDefault(3);
                    int index;
                    // A numeric fourth argument such as 12 is used as an interface index directly,
                    // while a missing one gives null and lets AddIPIfNotExists search every
                    // adapter.
                    if( int.TryParse( desc, out index))
                    {
                        Console.WriteLine("return {0}", IPHelper.AddIPAddress(ip, mask, index));
                    }
                    else
                    {
                        Console.WriteLine( iph.AddIPIfNotExists(ip, mask, desc));
                    }
                }
                else if (command == "querystatus")
                {
                    var desc = args[1];
                    var result = iph.QueryStatus(desc);
                    Console.WriteLine(result);
                    // Exit code is the enum's number, for example 1 for Up, or 0 when no adapter
                    // matched.
                    return (int) result;
                }
               
                
                // Unrecognised commands also end here with 0.
                return 0;
            }

            catch (Exception e)
            {
                Console.Error.WriteLine("{0}", e);
                return -1;
            }
        }
    }
}
