// 替身（stand-in）：PdfiumViewer 中 FormMain 用到的成员，交给 PDFium（NuGet 包 bblanchon.PDFium.Linux）。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace PdfiumViewer
{
    public enum PdfPrintMode { CutMargin, ShrinkToMargin }

    public class PdfDocument : IDisposable
    {
        public static PdfDocument Load(string path)
        {
            throw new NotSupportedException("PDF 在下一步加入");
        }

        public int PageCount { get; private set; }
        public IList<SizeF> PageSizes { get; private set; }

        public void Render(int page, Graphics graphics, float dpiX, float dpiY, Rectangle bounds, bool forPrinting)
        {
        }

        public PrintDocument CreatePrintDocument(PdfPrintMode printMode)
        {
            return null;
        }

        public void Dispose()
        {
        }
    }
}
