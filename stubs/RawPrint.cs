// 替身（stand-in）：RawPrint，把文件原样交给打印机：CUPS 的 lp -o raw。
using System.Diagnostics;

namespace RawPrint
{
    public interface IPrinter
    {
        void PrintRawFile(string printer, string path, bool paused);
    }

    public class Printer : IPrinter
    {
        /// <summary>
        /// 文件原样排进打印机的队列；paused 时任务挂起（lp -H hold）
        /// </summary>
        public void PrintRawFile(string printer, string path, bool paused)
        {
            // Hands the file to CUPS lp rather than to the Windows spooler that RawPrint writes
            // to.
            ProcessStartInfo psi = new ProcessStartInfo("lp", "-d \"" + printer + "\" -o raw" + (paused ? " -H hold" : "") + " \"" + path + "\"");
            psi.UseShellExecute = false;
            using (Process lp = Process.Start(psi))
            {
                lp.WaitForExit();
            }
        }
    }
}
