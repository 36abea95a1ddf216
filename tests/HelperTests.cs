/*
 * Tests four helpers: EmailSettings against mail clients written into the registry,
 * ExportOptionsNet's parsing of a delimiter string, INIFileReader's load, edit and save of
 * key=value lines, and TemporaryFile's naming and clean-up. The registry key is removed after each
 * test, and the temporary-file tests clean up through the code under test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BelvoDor.Tests
{
    public class EmailSettingsTests : IDisposable
    {
        static EmailSettingsTests()
        {
            // Mono keeps its registry in files, with key names in lower case: the tests use a
            // folder of their own.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "belvodor-registry-" + Guid.NewGuid()));
        }

        public void Dispose()
        {
            // xUnit runs this after every test in the class; throwOnMissingSubKey false keeps it
            // quiet when a test created nothing.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Clients", false);
        }

        [Fact]
        public void ReadsTheMailClientsFromTheRegistry()
        {
            using (RegistryKey mail = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Clients\Mail"))
            {
                // The Mail key's default value names the default client, and each client's
                // shell\open\command default value holds its command line.
                mail.SetValue("", "mailer");
                using (RegistryKey command = mail.CreateSubKey(@"mailer\shell\open\command"))
                {
                    // A quoted path containing a space must come back without its quotes or
                    // arguments. The unquoted path below is cut before its first space, with its
                    // case kept.
                    command.SetValue("", "\"C:\\Program Files\\Mailer\\mailer.exe\" /compose \"%1\"");
                }
                using (RegistryKey command = mail.CreateSubKey(@"other\shell\open\command"))
                {
                    command.SetValue("", @"C:\Other\other.EXE /mailto %1");
                }
            }

            Assert.True(EmailSettings.DefaultClientExists());
            Assert.Equal("mailer", EmailSettings.DefaultClientName());
            Assert.Equal(new[] { "mailer", "other" }, EmailSettings.ClientNames().OrderBy(n => n));
            Assert.Equal(@"C:\Program Files\Mailer\mailer.exe", EmailSettings.DefaultClientExecutable());
            Assert.Equal(@"C:\Other\other.EXE", EmailSettings.ClientExecutable("other"));
        }

        [Fact]
        public void WithoutTheMailKeyThereIsNoClient()
        {
            Assert.False(EmailSettings.DefaultClientExists());
            // With no Mail key, ClientNames gives null rather than an empty list, and the
            // executable lookups give an empty string.
            Assert.Null(EmailSettings.ClientNames());
            Assert.Equal("", EmailSettings.DefaultClientExecutable());
            Assert.Equal("", EmailSettings.ClientExecutable("Mailer"));
        }
    }

    public class ExportOptionsNetTests
    {
        [Fact]
        public void ReadsTheDelimiterFromTheCallersCode()
        {
            var tab = new ExportOptionsNet(null);
            Assert.Equal("\t", tab.GetExportDelimiter());
            Assert.Equal("*.txt", tab.GetExportExt());
            Assert.False(tab.ExportColumnAligned());
            // SaveFileDialog rejects a badly formed Filter with an ArgumentException, so assigning
            // it checks the filter's shape.
            using (var dialog = new SaveFileDialog { Filter = tab.GetExportFilter() })
            {
                Assert.StartsWith("Text and CSV Files", dialog.Filter);
            }

            // Without a code the delimiter is a tab with a .txt extension. The code "#44#" must
            // give a comma and a .csv extension, and "#1#" turns on column alignment.
            var comma = new ExportOptionsNet("#44#");
            Assert.Equal(",", comma.GetExportDelimiter());
            Assert.Equal("*.csv", comma.GetExportExt());
            Assert.True(new ExportOptionsNet("#1#").ExportColumnAligned());
        }

        [Fact]
        public void PlainTextPassesAndAnOpenCodeThrows()
        {
            Assert.Equal("\t", new ExportOptionsNet("").GetExportDelimiter());
            Assert.Equal("a;b", new ExportOptionsNet("a#59#b").GetExportDelimiter());
            Assert.Equal("*.txt", new ExportOptionsNet(";").GetExportExt());
            // Text around a code passes through unchanged, but a code with no closing # throws
            // from the constructor.
            Assert.Throws<IndexOutOfRangeException>(() => new ExportOptionsNet("#44"));
        }
    }

    public class INIFileReaderTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own temporary file,
        /// created empty by GetTempFileName.
        /// </summary>
        readonly string file = Path.GetTempFileName();

        [Fact]
        public void ReadsChangesAndSavesThePairs()
        {
            // The blank line and the line without = are skipped, and url splits at its first =,
            // giving the value a=b.
            File.WriteAllLines(file, new[] { "name=Belvo", "", "url=a=b", "no pair" });
            var ini = new INIFileReader(file);
            Assert.Equal("Belvo", ini["name"]);
            Assert.Equal("a=b", ini["url"]);
            Assert.Null(ini["missing"]);
            Assert.False(ini.ContainsKey("no pair"));

            ini["name"] = "Dor";
            ini["new"] = "1";
            Assert.True(ini.RemoveKey("url"));
            Assert.False(ini.ContainsKey("url"));
            ini.Save(file);

            // Save writes the remaining keys in their original order, with new keys after them.
            Assert.Equal(new[] { "name=Dor", "new=1" }, File.ReadAllLines(file));
        }

        [Fact]
        public void ARepeatedKeyOrAMissingFileThrows()
        {
            File.WriteAllLines(file, new[] { "a=1", "a=2" });
            Assert.Throws<ArgumentException>(() => new INIFileReader(file));
            File.Delete(file);
            Assert.Throws<FileNotFoundException>(() => new INIFileReader(file));
        }
    }

    public class TemporaryFileTests
    {
        [Fact]
        public void NamedFilesAreDeletedByGarbageCollect()
        {
            // The named form must place the file in the temp folder under a name ending in
            // report_May_.csv; the unnamed form ends in .file.
            string named = TemporaryFile.generateTemporaryFilename("report/May..", "csv");
            string random = TemporaryFile.generateTemporaryFilename();
            Assert.StartsWith(Path.GetTempPath(), named);
            Assert.EndsWith("report_May_.csv", named);
            Assert.EndsWith(".file", random);
            File.WriteAllText(named, "x");
            File.WriteAllText(random, "x");

            // One call removes both files, so generated names are tracked whether random or not.
            TemporaryFile.GarbageCollect();

            Assert.False(File.Exists(named));
            Assert.False(File.Exists(random));
        }

        [Fact]
        public void ANameInUseIsReplacedByARandomOne()
        {
            string first = TemporaryFile.generateTemporaryFilename("taken", ".txt");
            File.WriteAllText(first, "x");
            string second = TemporaryFile.generateTemporaryFilename("taken", ".txt");
            Assert.NotEqual(first, second);
            Assert.EndsWith(".txt", second);
            TemporaryFile.GarbageCollect();
        }

        [Fact]
        public void NamedFilesAreDeletedWhenTheApplicationExits()
        {
            string named = TemporaryFile.generateTemporaryFilename();
            File.WriteAllText(named, "x");
            var form = new Form();
            form.Shown += (s, e) => form.Close();

            // Run returns once the form closes on being shown. The file is gone afterwards, so it
            // is also cleaned up at application exit without a call to GarbageCollect.
            Application.Run(form);

            Assert.False(File.Exists(named));
        }
    }
}
