// Stand-in for the host's headless console program (the host can't be had here). It runs the
// script it is given against the files the script names; its exit code is 0 when every line ran,
// 1 otherwise.
//
//   accoreconsole /s <script> [/l <language>] [/product <name>] [/isolate <registry node> <user folder>]
//
// With /isolate it keeps its user state under its own registry node (below the product's key,
// "CoreUser" in place of its last part, under Software\AppDataLow) and its own user folder, and
// leaves both for its caller to remove. Script lines:
//
//   OPENPROJECT "<project file>"   the project file must exist
//   UPDATEDB "<project database>"  the database must be a project database; with no drawings open
//                                  there is nothing to bring into it
//   QUIT
using System;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Electrical.Database;
using Microsoft.Win32;

internal static class Program
{
    private static int Main(string[] args)
    {
        int script = Array.IndexOf(args, "/s");
        int isolate = Array.IndexOf(args, "/isolate");
        if (script < 0 || script + 1 >= args.Length || (isolate >= 0 && isolate + 2 >= args.Length))
        {
            Console.Error.WriteLine("usage: accoreconsole /s <script> [/l <language>] [/product <name>] [/isolate <node> <folder>]");
            return 1;
        }
        if (isolate >= 0)
        {
            string key = HostApplicationServices.Current.UserRegistryProductRootKey;
            key = @"Software\AppDataLow\" + key.Substring(0, Math.Max(0, key.LastIndexOf('\\'))) + @"\CoreUser\" + args[isolate + 1];
            using (RegistryKey node = Registry.CurrentUser.CreateSubKey(key))
            {
                node.SetValue("UserFolder", args[isolate + 2]);
            }
            Directory.CreateDirectory(args[isolate + 2]);
        }
        try
        {
            foreach (string line in File.ReadAllLines(args[script + 1]))
            {
                string command = line.Trim();
                int space = command.IndexOf(' ');
                string file = space < 0 ? string.Empty : command.Substring(space + 1).Trim().Trim('"');
                command = space < 0 ? command : command.Substring(0, space);
                Console.WriteLine("Command: " + line.Trim());
                switch (command)
                {
                    case "":
                        break;
                    case "OPENPROJECT":
                        if (!File.Exists(file))
                        {
                            throw new FileNotFoundException("No project file " + file);
                        }
                        break;
                    case "UPDATEDB":
                        if (!new ProjectStore(file).connect())
                        {
                            throw new InvalidDataException("No project database " + file);
                        }
                        break;
                    case "QUIT":
                        return 0;
                    default:
                        throw new InvalidDataException("Unknown command " + command);
                }
            }
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }
    }
}
