/*
 * Loads a key=value text file into a dictionary, gives indexed access to it by key and writes
 * every pair back out. Each line is split at its first '='. Keys passed in by callers are escaped
 * before use, so keys are stored and written in escaped form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BelvoDor
{
    /// <summary>
    /// Class for reading/writing a simple-style .app config file.  We don't
    /// use .NET's ConfigurationFile methods because they're buggy, don't
    /// work properly with our file because of the custom section structure,
    /// and are harder to use anyway.
    /// </summary>
    public class INIFileReader
    {
        private Dictionary<string, string> data = new Dictionary<string, string>();

        public INIFileReader(string filename)
        {
            string[] lines = File.ReadAllLines(filename);
            foreach (string line in lines)
            {
                if (!String.IsNullOrEmpty(line))
                {
                    // "a=b=c" splits into a, b and c, then rejoins as key a and value "b=c"; lines
                    // without '=' are dropped, and a repeated key makes Add throw.
                    string[] parts = line.Split('=');
                    if (parts.Length > 1)
                    {
                        data.Add(parts[0], String.Join("=", parts.Skip(1).ToArray()));
                    }
                }
            }
        }

        private string SanitizeKey(string key)
        {
            // & is escaped first so the & produced by the = escape is not escaped again: "x=y"
            // becomes "x&#x3D;y". Keys read from the file are not escaped, so a file must already
            // hold the escaped form for lookups to match.
            return key.Replace("&", "&amp;")
                      .Replace("=", "&#x3D;");
        }

        public string this[string key]
        {
            get {
                // A missing key yields null; the setter adds a new key or overwrites an existing
                // one.
                return data.ContainsKey(SanitizeKey(key)) ? data[SanitizeKey(key)] : null;
            }
            set {
                data[SanitizeKey(key)] = value;
            }
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(SanitizeKey(key));
        }

        public bool RemoveKey(string key)
        {
            return data.Remove(SanitizeKey(key));
        }

        public void Save(string filename)
        {
            // File.Create truncates any existing file; pairs are written in dictionary order, and
            // blank or unparsed lines from the load are not kept.
            using (FileStream fs = File.Create(filename))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    foreach (string key in data.Keys)
                    {
                        sw.WriteLine(key + "=" + data[key]);
                    }
                }
            }
        }
    }
}
