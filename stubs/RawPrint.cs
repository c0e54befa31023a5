// 替身（stand-in）：RawPrint，把文件原样交给打印机。
using System;

namespace RawPrint
{
    public interface IPrinter
    {
        void PrintRawFile(string printer, string path, bool paused);
    }

    public class Printer : IPrinter
    {
        public void PrintRawFile(string printer, string path, bool paused)
        {
            throw new NotSupportedException("原样打印在下一步加入");
        }
    }
}
