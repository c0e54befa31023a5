// 替身（stand-in）：PdfiumViewer 中 FormMain 用到的成员，交给 PDFium（NuGet 包 bblanchon.PDFium.Linux 的 libpdfium.so）。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;

namespace PdfiumViewer
{
    public enum PdfPrintMode { ShrinkToMargin }

    public class PdfDocument : IDisposable
    {
        private const int FPDFBitmap_BGRA = 4;
        private const int FPDF_ANNOT = 0x01;
        private const int FPDF_PRINTING = 0x800;

        [DllImport("pdfium")] private static extern void FPDF_InitLibrary();
        [DllImport("pdfium")] private static extern IntPtr FPDF_LoadDocument(string filePath, string password);
        [DllImport("pdfium")] private static extern void FPDF_CloseDocument(IntPtr document);
        [DllImport("pdfium")] private static extern int FPDF_GetPageCount(IntPtr document);
        [DllImport("pdfium")] private static extern int FPDF_GetPageSizeByIndex(IntPtr document, int pageIndex, out double width, out double height);
        [DllImport("pdfium")] private static extern IntPtr FPDF_LoadPage(IntPtr document, int pageIndex);
        [DllImport("pdfium")] private static extern void FPDF_ClosePage(IntPtr page);
        [DllImport("pdfium")] private static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr firstScan, int stride);
        [DllImport("pdfium")] private static extern void FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);
        [DllImport("pdfium")] private static extern void FPDFBitmap_Destroy(IntPtr bitmap);
        [DllImport("pdfium")] private static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);

        private IntPtr mDocument;

        static PdfDocument()
        {
            FPDF_InitLibrary();
        }

        private PdfDocument(IntPtr document)
        {
            mDocument = document;
            PageCount = FPDF_GetPageCount(document);
            PageSizes = new List<SizeF>();
            for (int i = 0; i < PageCount; i++)
            {
                double width, height;
                FPDF_GetPageSizeByIndex(document, i, out width, out height);
                PageSizes.Add(new SizeF((float)width, (float)height));
            }
        }

        /// <summary>
        /// A file PDFium cannot open throws IOException here, whereas PdfiumViewer throws its own
        /// PdfException.
        /// </summary>
        public static PdfDocument Load(string path)
        {
            IntPtr document = FPDF_LoadDocument(path, null);
            if (document == IntPtr.Zero)
            {
                throw new IOException("PDFium 无法打开 " + path);
            }
            return new PdfDocument(document);
        }

        public int PageCount { get; private set; }

        /// <summary>
        /// 各页大小，单位：点（1/72 英寸）
        /// </summary>
        public IList<SizeF> PageSizes { get; private set; }

        /// <summary>
        /// 把一页画进 bounds；位图按 bounds 的 dpiX/96、dpiY/96 倍像素渲染
        /// </summary>
        public void Render(int page, Graphics graphics, float dpiX, float dpiY, Rectangle bounds, bool forPrinting)
        {
            int width = (int)(bounds.Width * dpiX / 96f);
            int height = (int)(bounds.Height * dpiY / 96f);
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                IntPtr pdfBitmap = FPDFBitmap_CreateEx(width, height, FPDFBitmap_BGRA, data.Scan0, data.Stride);
                FPDFBitmap_FillRect(pdfBitmap, 0, 0, width, height, 0xFFFFFFFF);
                IntPtr pdfPage = FPDF_LoadPage(mDocument, page);
                FPDF_RenderPageBitmap(pdfBitmap, pdfPage, 0, 0, width, height, 0, forPrinting ? FPDF_ANNOT | FPDF_PRINTING : FPDF_ANNOT);
                FPDF_ClosePage(pdfPage);
                FPDFBitmap_Destroy(pdfBitmap);
                bitmap.UnlockBits(data);
                graphics.DrawImage(bitmap, bounds);
            }
        }

        /// <summary>
        /// 逐页打印的 PrintDocument：每页按比例缩进页边距以内（ShrinkToMargin），以 300 dpi 渲染
        /// </summary>
        public PrintDocument CreatePrintDocument(PdfPrintMode printMode)
        {
            // Mono 缓存打印机设置后，再建的 PrintDocument 默认纸张总是 A4；先列一次打印机清掉缓存，读到打印机真正的默认纸张
            int printers = PrinterSettings.InstalledPrinters.Count;
            // printMode is ignored in this stub and every page is shrunk into the margins, whereas
            // PdfiumViewer lays pages out according to the mode it is given.
            PrintDocument printDocument = new PrintDocument();
            int page = 0;
            printDocument.BeginPrint += (sender, e) => page = 0;
            printDocument.PrintPage += (sender, e) =>
            {
                // 页边距（默认各 1 英寸）在标签纸上留不下地方时，缩进整张纸
                Rectangle area = e.MarginBounds.Width > 0 && e.MarginBounds.Height > 0 ? e.MarginBounds : e.PageBounds;
                float scale = Math.Min(area.Width / (PageSizes[page].Width / 72f * 100f), area.Height / (PageSizes[page].Height / 72f * 100f));
                Size size = new Size((int)(PageSizes[page].Width / 72f * 100f * scale), (int)(PageSizes[page].Height / 72f * 100f * scale));
                Render(page, e.Graphics, 288f, 288f, new Rectangle(area.Location, size), true);
                page++;
                e.HasMorePages = page < PageCount;
            };
            return printDocument;
        }

        public void Dispose()
        {
            if (mDocument != IntPtr.Zero)
            {
                FPDF_CloseDocument(mDocument);
                mDocument = IntPtr.Zero;
            }
        }
    }
}
