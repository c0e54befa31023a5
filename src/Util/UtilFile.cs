/*
 * Thin wrapper that joins a folder and a file name with Path.Combine.
 */
using System.IO;

namespace DoYs.Framework.Util
{
    public class UtilFile
    {
        public static string Combine(string folder, string fileName)
        {
            return Path.Combine(folder, fileName);
        }
    }
}
