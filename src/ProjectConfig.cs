/*
 * Constants shared with the web page and the tests: the window title, the two reserved printer
 * names that turn a print into a PDF file or PNG images, and the desktop folder those files go to.
 */
using System;
using System.IO;

namespace DordeTor
{
    public class ProjectConfig
    {
        public const string APP_TITLE = "云标标签打印软件";

        //网页发来的打印机名称：打印到 PDF 文件、打印成 PNG 图片
        public const string ValdalioPrintToPDF = "ValdalioPrintToPDF";
        public const string ValdalioPrintToImage = "ValdalioPrintToImage";

        /// <summary>
        /// 桌面上存放 PDF 和图片的文件夹，取用时创建
        /// </summary>
        public static string PATH_VALDALIO_IMG_DESKTOP
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "VALDALIO");
                // CreateDirectory does nothing when the folder already exists, so repeated reads
                // just return the path.
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
