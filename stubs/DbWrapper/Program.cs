// Stand-in for the host's database wrapper program (not to be had here). Its exit code is its
// answer: 0 for yes or done, 1 otherwise.
//
// A database here is a UTF-8 text file: the first line is "ACEDB", then one record a line, a key
// and its fields separated by tabs, each field NAME=value. A PLC database keeps its category
// settings in the record "#CATEGORY" (INPUT, OUTPUT, COMBO).
//
//   ValidateDB  -C|-F|-P  <database>  <True: source | False: destination>
//   MergeDatabase  -C|-F|-P  <title>  <source>  <destination>  <overwrite>
//                  [<keep user fields>  <keep TEXTVAL>  <keep WEBLINK>  [<input>  <output>  <combo>  <overwrite categories>]]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static class Program
{
    private const string Header = "ACEDB";

    private static int Main(string[] args)
    {
        try
        {
            if (args.Length == 4 && args[0] == "ValidateDB")
            {
                return IsDatabase(args[2], bool.Parse(args[3])) ? 0 : 1;
            }
            if (args.Length >= 6 && args[0] == "MergeDatabase")
            {
                return Merge(args) ? 0 : 1;
            }
            Console.Error.WriteLine("usage: ValidateDB|MergeDatabase ...");
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.Message);
        }
        return 1;
    }

    /// <summary>A database this program can read, and for a destination, write.</summary>
    private static bool IsDatabase(string file, bool isSource)
    {
        if (!File.Exists(file) || File.ReadLines(file).FirstOrDefault() != Header)
        {
            return false;
        }
        return isSource || (File.GetAttributes(file) & FileAttributes.ReadOnly) == 0;
    }

    private static List<KeyValuePair<string, Dictionary<string, string>>> Read(string file)
    {
        return File.ReadLines(file).Skip(1).Where(l => l.Length > 0).Select(line =>
        {
            string[] parts = line.Split('\t');
            var fields = parts.Skip(1).Select(f => f.Split(new[] { '=' }, 2)).ToDictionary(f => f[0], f => f.Length > 1 ? f[1] : string.Empty);
            return new KeyValuePair<string, Dictionary<string, string>>(parts[0], fields);
        }).ToList();
    }

    /// <summary>
    /// Backs the destination up beside it as &lt;name&gt;_&lt;time&gt;.bak, then adds the source's
    /// records to it; a record already there is replaced only with overwrite, and then keeps the
    /// fields that the catalog flags name (USER*, TEXTVAL, WEBLINK).
    /// </summary>
    private static bool Merge(string[] args)
    {
        string kind = args[1], source = args[3], destination = args[4];
        bool overwrite = bool.Parse(args[5]);
        bool Flag(int i) => args.Length > i && bool.Parse(args[i]);
        if (!IsDatabase(source, true) || !IsDatabase(destination, false))
        {
            return false;
        }

        string backup = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(destination)),
            Path.GetFileNameWithoutExtension(destination) + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bak");
        File.Copy(destination, backup, true);

        var records = Read(destination);
        foreach (var record in Read(source))
        {
            int at = records.FindIndex(r => r.Key == record.Key);
            if (at < 0)
            {
                records.Add(record);
            }
            else if (overwrite)
            {
                var kept = records[at].Value.Where(f => (Flag(6) && f.Key.StartsWith("USER")) || (Flag(7) && f.Key == "TEXTVAL") || (Flag(8) && f.Key == "WEBLINK"));
                var fields = new Dictionary<string, string>(record.Value);
                foreach (var field in kept)
                {
                    fields[field.Key] = field.Value;
                }
                records[at] = new KeyValuePair<string, Dictionary<string, string>>(record.Key, fields);
            }
        }

        if (kind == "-P" && args.Length >= 13)
        {
            int at = records.FindIndex(r => r.Key == "#CATEGORY");
            if (at < 0 || bool.Parse(args[12]))
            {
                var category = new KeyValuePair<string, Dictionary<string, string>>("#CATEGORY",
                    new Dictionary<string, string> { { "INPUT", args[9] }, { "OUTPUT", args[10] }, { "COMBO", args[11] } });
                if (at < 0)
                {
                    records.Add(category);
                }
                else
                {
                    records[at] = category;
                }
            }
        }

        File.WriteAllLines(destination, new[] { Header }.Concat(records.Select(r => string.Join("\t", new[] { r.Key }.Concat(r.Value.Select(f => f.Key + "=" + f.Value))))));
        return true;
    }
}
