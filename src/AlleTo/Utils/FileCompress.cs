namespace AlleTo.Utils {
    /// <summary>
    /// Both methods have empty bodies: they return at once, reading or writing no file and raising
    /// no error.
    /// </summary>
    public class FileCompress {

        ///<summary>Unzips a zip archive file at a defined location.</summary>
        ///<param name="zipFilePath">Full path of the zip/ archive file.</param>
        ///<param name="location">Full path of the location where to extract the file to.</param>
        public static void Unzip(string zipFilePath, string location) {
        }

        ///<summary>Zips a set of files.</summary>
        ///<param name="zipFileName">Filename to give the zip file.</param>
        ///<param name="files">Paths of the files to zip.</param>
        public static void Zip(string zipFileName, params string[] files) {
        }

    }
}
