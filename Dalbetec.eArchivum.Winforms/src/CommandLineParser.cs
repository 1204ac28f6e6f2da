using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Reads the program's command line: switches start with "-" or "--" (and "/?" asks for help),
    /// every other argument names a file or folder to add to the register. "--" ends the switches,
    /// so a file whose name starts with "-" can follow it. An unknown switch or a path that does not
    /// exist throws ArgumentException with a message meant for the console.
    /// </summary>
    public class CommandLineParser
    {
        private readonly List<string> mFiles = new List<string>();

        public CommandLineParser(string[] args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            bool switchesEnded = false;
            foreach (string arg in args)
            {
                if (!switchesEnded && arg == "--")
                {
                    switchesEnded = true;
                    continue;
                }

                if (!switchesEnded && (arg.StartsWith("-") || arg == "/?"))
                {
                    switch (arg.TrimStart('-', '/').ToLowerInvariant())
                    {
                        case "h":
                        case "?":
                        case "help":
                            Help = true;
                            break;
                        case "d":
                        case "debug":
                            Debug = true;
                            break;
                        case "n":
                        case "noui":
                            NoUI = true;
                            break;
                        default:
                            throw new ArgumentException(string.Format("Ismeretlen kapcsoló: {0}{1}{1}{2}", arg, Environment.NewLine, GetHelp()));
                    }
                    continue;
                }

                if (!File.Exists(arg) && !Directory.Exists(arg))
                {
                    throw new ArgumentException(string.Format("A megadott fájl vagy könyvtár nem található: {0}", arg));
                }
                mFiles.Add(Path.GetFullPath(arg));
            }
        }

        /// <summary>Logging of the program's events to the console.</summary>
        public bool Debug { get; private set; }

        /// <summary>Prints the usage and ends.</summary>
        public bool Help { get; private set; }

        /// <summary>Ends after the files are added, without opening the main window.</summary>
        public bool NoUI { get; private set; }

        /// <summary>Full paths of the files and folders to add, in the order given.</summary>
        public IEnumerable<string> Files
        {
            get { return mFiles; }
        }

        public static string GetHelp()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Használat: eArchivum [kapcsolók] [fájl vagy könyvtár ...]");
            sb.AppendLine();
            sb.AppendLine("A megadott fájlokat és könyvtárak archiválható tartalmát a program felveszi a küldésre váró akták közé.");
            sb.AppendLine();
            sb.AppendLine("Kapcsolók:");
            sb.AppendLine("  -h, --help, /?   ez a súgó");
            sb.AppendLine("  -d, --debug      részletes naplózás a konzolra");
            sb.AppendLine("  -n, --noui       a fájlok felvétele után a program ablak megnyitása nélkül kilép");
            sb.Append("  --               a további argumentumok fájlnevek");
            return sb.ToString();
        }
    }
}
