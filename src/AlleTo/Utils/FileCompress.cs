using System.IO;
using System.IO.Compression;

namespace AlleTo.Utils {
    /// <summary>
    /// Zip archives through System.IO.Compression; existing files are overwritten.
    /// </summary>
    public class FileCompress {

        ///<summary>Unzips a zip archive file at a defined location.</summary>
        ///<param name="zipFilePath">Full path of the zip/ archive file.</param>
        ///<param name="location">Full path of the location where to extract the file to.</param>
        public static void Unzip(string zipFilePath, string location) {
            ZipFile.ExtractToDirectory(zipFilePath, location, true);
        }

        ///<summary>Zips a set of files.</summary>
        ///<param name="zipFileName">Filename to give the zip file.</param>
        ///<param name="files">Paths of the files to zip.</param>
        public static void Zip(string zipFileName, params string[] files) {
            // Each file is stored under its own name, at the archive's root.
            using (ZipArchive archive = new ZipArchive(File.Create(zipFileName), ZipArchiveMode.Create)) {
                foreach (string file in files) {
                    archive.CreateEntryFromFile(file, Path.GetFileName(file));
                }
            }
        }

    }
}
