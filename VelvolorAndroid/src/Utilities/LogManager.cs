/*
 * Appends "tag: text" lines to a text file in a folder on external storage, but only when storage
 * is writable and at least one whole megabyte is free. Every line is also sent to the Android
 * debug log. The exception overload writes the stack trace through the same path and then reports
 * the exception to Firebase Crash. Any exception inside the string overload is caught and dropped,
 * so that overload never throws to its caller.
 */
using System;
using Firebase.Crash;
using System.IO;
using MonoRummy;

using Android.Util;
using Android.OS;
using Java.IO;

namespace Velvolor.Android.Utilities
{
	public class LogManager
	{
		public static void WriteToFile(string tagName, string text)
		{
			try
			{
				//if inside sd card available
				if (StorageHelper.isExternalStorageAvailableAndWriteable())
				{
					var folderpath = global::Android.OS.Environment.ExternalStorageDirectory.Path + "/RummyLog";
					//check folder exists
					var folder = new Java.IO.File(folderpath);
					Java.IO.File file = null;

					var MegaByte = 1024 * 1024;

					StatFs stat = new StatFs(global::Android.OS.Environment.ExternalStorageDirectory.Path);
					// Free space is integer-divided into whole megabytes, so 900 KB free gives 0
					// and nothing is written to the file.
					if (stat.AvailableBlocksLong * (long)stat.BlockSizeLong / MegaByte > 0) //#  Available Space greater than 0 
					{
						if (!folder.Exists())
						{
							//create folder if not exists
							folder.Mkdir();
						}

						if (folder.IsDirectory && folder.CanRead() && folder.CanWrite())
						{
							//check file already created
							file = new Java.IO.File(folderpath + "/RummyLog.txt");
							// The log rotates by deletion: once length / 1 MB reaches 5, the file
							// is removed and recreated empty just below. The file therefore
							// restarts instead of growing past 5 MB.
							if ((file.Length() / MegaByte) >= 5)
							{
								file.Delete();
							}
							if (!file.Exists())
							{
								file.CreateNewFile();
							}
							System.IO.File.AppendAllText(file.AbsolutePath, tagName + ": " + text + System.Environment.NewLine);
						}
						else
						{
							if (folder.Exists())
								folder.Delete();
							if (file != null)
							{
								if (file.Exists())
									file.Delete();
							}
						}
					}
					else
					{
						if (folder.Exists())
							folder.Delete();
						if (file != null)
						{
							if (file.Exists())
								file.Delete();
						}
					}
				}

				// Runs even when external storage is unavailable, so the debug log always receives
				// the line.
				Log.Debug(tagName, text);
			}
			catch (Exception)
			{
			}
		}

		public static void WriteToFile(string tagName, Exception ex)
		{
			if (StorageHelper.isExternalStorageAvailableAndWriteable())
			{
				// Only the stack trace text is written; the exception's message and type are left
				// out.
				WriteToFile(tagName, ex.StackTrace);
			}
		
			FirebaseCrash.Report(ex);
		}
	}
}
