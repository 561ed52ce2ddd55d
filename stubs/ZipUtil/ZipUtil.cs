// Stand-in for the native ZipUtil plugin: unzips with System.IO.Compression.
using System.IO.Compression;

public class ZipUtil
{
    public static void Unzip(string zipFilePath, string location)
    {
        ZipFile.ExtractToDirectory(zipFilePath, location, true);
    }
}
