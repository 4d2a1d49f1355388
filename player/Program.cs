// The start: dotnet run --project player -- [--server URL] [--data DIR] [--wechat OPENID:NAME] [--pick-image FILE]
// then commands on standard input (see Commands.Help); the end of the input quits.
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // These are the defaults when an option is absent: data goes to a folder under the
            // system temp path, and null for wechat and pick means not set.
            string server = "http://127.0.0.1:5080", data = Path.Combine(Path.GetTempPath(), "evvirix-player"), wechat = null, pick = null;
            for (int i = 0; i < args.Length; i++)
            {
                // value is the next argument, or null at the end. Each option consumes it with
                // i++. An option with no value, or any unknown argument, falls to default, prints
                // usage and exits with code 2 before anything boots.
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    // Trailing slashes are trimmed from the server URL.
                    case "--server" when value != null: server = value.TrimEnd('/'); i++; break;
                    case "--data" when value != null: data = value; i++; break;
                    case "--wechat" when value != null: wechat = value; i++; break;
                    case "--pick-image" when value != null: pick = value; i++; break;
                    default:
                        Console.Error.WriteLine("usage: Player [--server URL] [--data DIR] [--wechat OPENID:NAME] [--pick-image FILE]");
                        return 2;
                }
            }
            // UTF-8 output keeps the non-ASCII labels that show prints intact.
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Scenes.Boot(server, data, wechat, pick);
            Console.WriteLine(Commands.Help);
            // When input comes from a file or pipe, each non-blank command is echoed with "> " so
            // the transcript shows it next to its output; typed input already appears on the
            // terminal.
            bool echo = Console.IsInputRedirected;
            string line;
            // Reading stops at quit or end of input, and both exit with 0.
            while (!Commands.Quit && (line = Console.ReadLine()) != null)
            {
                if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line);
                Console.Write(Commands.Run(line));
            }
            return 0;
        }
    }
}
