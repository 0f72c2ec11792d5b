// Stand-in for the maker's UI library (Norbezo, not available here): content-pack extraction through
// System.IO.Compression.
using System.IO.Compression;

namespace Norbezo.Archive
{
    public static class GzipManager
    {
        /// <summary>
        /// Extracts every entry of the zip archive into the output folder; a password is not supported.
        /// </summary>
        public static void ExtractZipFile(string archiveFilenameIn, string outFolder, string password)
        {
            ZipFile.ExtractToDirectory(archiveFilenameIn, outFolder);
        }
    }
}
