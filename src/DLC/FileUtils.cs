/*
 * File helpers over System.IO and SharpZipLib: path joining, recursive listing, password-protected
 * zipping and deletion.
 */
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace DLC
{
	public static class FileUtils
	{
		public static string CombinePath(string path1, string path2) { return Path.Combine(path1, path2); }

		/// <summary>
		/// A missing folder gives an empty array.
		/// </summary>
		public static string[] GetAllFilesInDirectory(string path) { return Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories) : new string[0]; }

		/// <summary>Zips the files that exist, under the password.</summary>
		public static void ZipFile(string zipPath, string password, string[] files)
		{
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipPath)))
			{
				zip.Password = password;
				// Paths that don't exist are skipped. Entries are stored by bare file name, so
				// files of the same name from different folders both go in under that one name.
				foreach (string file in files.Where(File.Exists))
				{
					zip.PutNextEntry(new ZipEntry(Path.GetFileName(file)));
					using (FileStream stream = File.OpenRead(file))
						stream.CopyTo(zip);
				}
			}
		}

		public static void DeleteFile(string path) { File.Delete(path); }
	}
}
