/*
 * Logs in to the pgyvpn native library with an app id, secret, account and password from the
 * command line, registers a callback for the connect event, then keeps the process alive in a key
 * loop. When the library reports a connection, the callback prints a message and replaces up.txt
 * under the user's local data folder with the text "Connect". Ctrl+C is cancelled, so pressing X
 * is the only exit.
 */
using System;
using System.IO;

namespace EvleTia
{
    public class Program
    {
        /// <summary>
        /// Held in a static field so the delegate stays reachable and is not garbage collected
        /// while native code keeps its function pointer.
        /// </summary>
        private static readonly PgySdkOperate.PgyConnect connectedCallback = Connected;

        public static string AppLocalBaseDir
        {
            get
            {
                // Resolves to LocalApplicationData\Torvoto\VpnTools for the current user.
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), Path.Combine("Torvoto", "VpnTools"));
            }
        }

        static void Main(string[] args)
        {
            Console.Clear();
            ConsoleKeyInfo cki;
            // All four arguments are required; with fewer, the array index throws outside the try
            // block and the program ends.
            String AppId = args[0];
            String AppSecret = args[1];
            String AccountName = args[2];
            String Password = args[3];
            try
            {
                Console.WriteLine("Welcome to use tools.");
                PgySdkOperate.PGY_SetConfig((int)emPgyConfig.PGY_CONDIG_APPID, AppId);
                PgySdkOperate.PGY_SetConfig((int)emPgyConfig.PGY_CONDIG_APPSECRET, AppSecret);
                PgySdkOperate.PGY_Register((int)EmPgyCallbackEvent.CALLBACK_EVENT_CONNECT, connectedCallback);
                PgySdkOperate.PGY_Login(Pygy_login_type.PGY_LOGIN_TYPE_ACCOUNT, AccountName, Password, null, null, null);
            }
            catch (Exception ex)
            {
                // Only managed exceptions land here, such as failing to load pgyvpn.dll. The key
                // loop still runs afterwards.
                Console.WriteLine(ex);
            }

            Console.CancelKeyPress += new ConsoleCancelEventHandler(MyHandler);
            do
            {
                cki = Console.ReadKey(true);
                // ConsoleKey ignores Shift, so both x and X exit.
                if (cki.Key == ConsoleKey.X) return;
            } while (true);

        }

        /// <summary>
        /// Vpn connected
        /// </summary>
        private static void Connected() {
            Console.WriteLine("Network has connected.");
            WriteContentToFile("Connect");
        }

        /// <summary>
        /// Write connected event to storage file.
        /// </summary>
        /// <param name="content"></param>
        private static void WriteContentToFile(String content) {
            if (!Directory.Exists(AppLocalBaseDir)) {
                Directory.CreateDirectory(AppLocalBaseDir);
            }
            var filepath = Path.Combine(AppLocalBaseDir, "up.txt");
            if (File.Exists(filepath)) {
                File.Delete(filepath);
            }
            var fs = new FileStream(filepath, FileMode.Create);
            // "Connect" is plain ASCII, so it encodes to 7 bytes.
            byte[] data = System.Text.Encoding.Default.GetBytes(content);
            fs.Write(data, 0, data.Length);
            fs.Flush();
            fs.Close();
        }

        protected static void MyHandler(object sender, ConsoleCancelEventArgs args)
        {
            // Prevent the Ctrl+C command from killing the app
            args.Cancel = true;
        }
    }
}
