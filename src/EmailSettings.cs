/*
 * Reads the Windows mail client setup under HKLM\SOFTWARE\Clients\Mail. The default client's name
 * is that key's default value, installed clients are its subkeys, and a client's executable path
 * is cut from its shell\open\command value. Read failures are caught and turned into empty or null
 * results.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Linq;
using System.IO;

namespace BelvoDor
{
    public static class EmailSettings
    {
        public static bool DefaultClientExists()
        {
            return !String.IsNullOrEmpty(DefaultClientName());
        }

        public static string DefaultClientName()
        {
            string defaultClient = "";
            try
            {
                // GetValue gives null when the key is missing and "" when the value is missing;
                // the ?? covers the null case. Only IOException is caught here.
                defaultClient = (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\Mail", "", "") ?? "").ToString();
            }
            catch (IOException) { }

            return defaultClient;
        }

        public static List<string> ClientNames()
        {
            List<string> clientNames = null;
            try
            {
                RegistryKey mailClients = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail");
                // If the key cannot be opened or read, the exception is caught and the method
                // returns null, not an empty list.
                clientNames = mailClients.GetSubKeyNames().ToList();
                mailClients.Close();
            }
            catch (Exception) { }

            return clientNames;
        }

        public static string DefaultClientExecutable()
        {
            return ClientExecutable(DefaultClientName());
        }

        public static string ClientExecutable(string client)
        {
            if (!String.IsNullOrEmpty(client))
            {
                string defaultClientCommand = null;
                try
                {
                    defaultClientCommand = (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\Mail\" + client + @"\shell\open\command", "", "") ?? "").ToString();
                }
                catch (IOException) { }

                if (!String.IsNullOrEmpty(defaultClientCommand))
                {
                    // It starts with a quote
                    if (defaultClientCommand.StartsWith("\""))
                    {
                        // Quoted command: drop the opening quote and cut at the next one, so
                        // "\"C:\Mail\mail.exe\" /x" becomes C:\Mail\mail.exe.
                        defaultClientCommand = defaultClientCommand.Substring(1);
                        int pos              = defaultClientCommand.IndexOf("\"");
                        if (pos > 0)
                        {
                            defaultClientCommand = defaultClientCommand.Substring(0, pos);
                        }
                    }
                    // No quotes, so look for .exe, after which should be a space
                    else
                    {
                        // Example: C:\Mail\mail.exe -compose finds ".exe " and keeps through pos +
                        // 4, giving C:\Mail\mail.exe; a command with no ".exe " is returned
                        // unchanged.
                        int pos = defaultClientCommand.ToLower().IndexOf(".exe ");
                        if (pos > 0)
                        {
                            defaultClientCommand = defaultClientCommand.Substring(0, pos + 4);
                        }
                    }
                    return defaultClientCommand;
                }
            }
            // Reached for an empty client name or an empty command.
            return "";
        }
    }
}
