namespace BelvoDor
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;
	
	public static class TemporaryFile
	{
		static List<string> files = new List<string>(); // contains filenames that need to be deleted.
		static int initialized = 0; // equals 1 if the event handler for the Application.Exit event was set.
		
		static string MakeValidFileName(string name)
		{
			string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
			// The first alternative turns trailing dots, with any invalid characters just before
			// them, into one "_" (e.g. "a?.." becomes "a_"). The second turns each run of invalid
			// characters into one "_" (e.g. "a<>b" becomes "a_b").
			string invalidReStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
			return Regex.Replace(name, invalidReStr, "_");
		}
		
		/// <summary>
		/// Creates a temporary filename, e.g. C:\Users\MyCompany\AppData\temp\76D5726E-D694-4118-97F6-3E39597C38C6.file.tmp
		/// </summary>
		/// <param name="preferredName">Optional name/ID of the temporary file (if unspecified: a random name will be generated).</param>
		/// <param name="extension">Optional extension. (Default: ".file")</param>
		/// <returns>A randomly generated filename.</returns>
		public static string generateTemporaryFilename(string preferredName = null, string extension = null)
		{
			// Set up an event handler to delete the file when the application exits:
			if (Interlocked.CompareExchange(ref initialized, 1, 0) == 0)
			{
				// CompareExchange makes sure the handler is attached only once, even with
				// concurrent first calls.
				Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
			}
			
			// Retrieve the %TEMP%-folder:
			string path = Path.GetTempPath();
			
			// Add a trailing backslash (if necessary):
			if (!path.EndsWith(@"\"))
			{
				path += @"\";
			}
			
			// If no preferred name was given: generate a random one:
			string name;
			if (preferredName == null)
			{
				name = Guid.NewGuid().ToString();
			}
			else
			{
				name = MakeValidFileName(preferredName);
			}
			
			// Add the extension:
			string ext;
			if (extension == null)
			{
				ext = ".file";
			}
			else
			{
				string validExtension = MakeValidFileName(extension);
				ext = validExtension.StartsWith(".") ? validExtension : "." + validExtension;
			}
			
			// Given file name already in use?
			if (File.Exists(path + name + ext))
			{
				// Only the name is replaced; the extension is kept.
				name = Guid.NewGuid().ToString();
			}
			
			// Generate the filename:
			string filename = path + name + ext;
			
			// Put the filename in the list of files that need to be deleted:
			lock (files)
			{
				// Only the name is recorded; no file is created here.
				files.Add(filename);
			}
			
			return filename;
		}
		
		/// <summary>
		/// Deletes any files still on the disk when the application shuts down.
		/// </summary>
		static void Application_ApplicationExit(object sender, EventArgs e)
		{
			GarbageCollect();
		}
		
		/// <summary>
		/// Actual garbage collection:
		/// </summary>
		public static void GarbageCollect()
		{
			lock (files)
			{
				// Iterates backwards so RemoveAt does not shift entries not yet visited.
				for (int i = files.Count - 1; i >= 0; i--)
				{
					if (File.Exists(files[i]))
					{
						try
						{
							File.Delete(files[i]);
							files.RemoveAt(i);
						}
						catch (IOException)
						{
							// A file that cannot be deleted stays listed, so a later call retries
							// it; so does one that is read-only or denied, below.
							continue;
						}
						catch (UnauthorizedAccessException)
						{
							continue;
						}
					}
					else
					{
						files.RemoveAt(i);
					}
				}
			}
		}
	}
}
