/*
 * xUnit tests that start FormMain as Program does, act as the web page through the csobj host
 * object, and check the files or CUPS jobs each print produces. Every test goes through
 * StartedForm, which starts one form and UI thread on first use and keeps it in mForm. With
 * parallel runs turned off, the tests take turns on that form, on the desktop VALDALIO folder and
 * on the CUPS PDF folder. Output files are told apart from older ones by their last write time
 * relative to when the test began.
 */
using DordeTor;
using Microsoft.Web.WebView2.WinForms;
using PdfiumViewer;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DordeTor.Tests
{
    public class FormMainTests
    {
        private static FormMain mForm;

        // 与 Program 一样创建并运行 FormMain（界面线程在后台），等到 csobj 交给网页
        private static FormMain StartedForm()
        {
            // Only the first caller starts the UI thread. It is a background thread so the test
            // host can exit without closing the form, and SpinUntil returns after at most 20 s
            // whether or not csobj has appeared.
            if (mForm == null)
            {
                Thread ui = new Thread(() =>
                {
                    // The form is created on the UI thread so that its handle and controls belong
                    // to that thread.
                    mForm = new FormMain();
                    Application.Run(mForm);
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                SpinWait.SpinUntil(() => CloudView() != null && CloudView().CoreWebView2 != null && CloudView().CoreWebView2.HostObjects.ContainsKey("csobj"), 20000);
            }
            return mForm;
        }

        private static WebView2 CloudView()
        {
            // Returns null until the handle exists, because Invoke needs one; the control lookup
            // itself runs on the UI thread.
            return mForm == null || !mForm.IsHandleCreated ? null : (WebView2)mForm.Invoke(new Func<Control>(() => mForm.Controls["webView2Cloud"]));
        }

        // 扮演网页：通过 csobj 发送打印消息
        private static bool Print(string printerName, string html, string fields)
        {
            StartedForm();
            ScriptCallbackObject csobj = (ScriptCallbackObject)CloudView().CoreWebView2.HostObjects["csobj"];
            // The JSON is built by plain concatenation, so html and fields must already be valid
            // JSON fragments with no unescaped double quotes, which is why the test HTML uses
            // single quotes.
            return csobj.PrintALabel("{\"action\":\"print\",\"taskId\":7,\"htmlString\":\"" + html + "\",\"printerName\":\"" + printerName + "\"," + fields + "}");
        }

        private static string[] FilesSince(string folder, string pattern, DateTime start)
        {
            // A missing folder gives an empty array. Files last written before start are dropped
            // so leftovers from earlier runs are not counted, while a time equal to start still
            // counts.
            return Array.FindAll(Directory.Exists(folder) ? Directory.GetFiles(folder, pattern) : new string[0], f => File.GetLastWriteTime(f) >= start);
        }

        // 运行 print，等 cups-pdf 在 ~/PDF 写出的 PDF 完整可读
        private static PdfDocument PrintedByCups(Action print)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            DateTime start = DateTime.Now;
            print();
            // Tries up to 60 times at 500 ms intervals, about 30 s in all. Load throws while no
            // new PDF exists (index 0 of an empty array) or while the file cannot yet be opened,
            // so each failure just means another try.
            for (int i = 0; i < 60; i++)
            {
                Thread.Sleep(500);
                try
                {
                    return PdfDocument.Load(FilesSince(folder, "*.pdf", start)[0]);
                }
                catch (Exception)
                {
                }
            }
            throw new TimeoutException("cups-pdf 没有写出 PDF");
        }

        [Fact]
        public void PdfPrinterSavesPdfOfLabelSize()
        {
            // 依次：数字；横放（orientation 1、3）宽高互换；字符串且缺 orientation 与数字、orientation 0 相同
            string[] fields = { "\"copies\":1,\"pageWidth\":80,\"pageHeight\":40,\"orientation\":0", "\"copies\":1,\"pageWidth\":80,\"pageHeight\":40,\"orientation\":1", "\"copies\":1,\"pageWidth\":80,\"pageHeight\":40,\"orientation\":3", "\"copies\":\"1\",\"pageWidth\":\"80\",\"pageHeight\":\"40\"" };
            // 80 × 40 mm in points: 80 / 25.4 × 72 ≈ 226.8 and 40 / 25.4 × 72 ≈ 113.4. The checks
            // below allow ±1 point around these.
            SizeF[] sizes = { new SizeF(226.8f, 113.4f), new SizeF(113.4f, 226.8f), new SizeF(113.4f, 226.8f), new SizeF(226.8f, 113.4f) };
            for (int i = 0; i < fields.Length; i++)
            {
                Assert.True(Print(ProjectConfig.ValdalioPrintToPDF, "<p>云标 001</p>", fields[i]));
                // Every PDF print is read back from the one fixed name VALDALIO.pdf, right after
                // its own print.
                using (PdfDocument pdf = PdfDocument.Load(Path.Combine(ProjectConfig.PATH_VALDALIO_IMG_DESKTOP, "VALDALIO.pdf")))
                {
                    Assert.Equal(1, pdf.PageCount);
                    Assert.InRange(pdf.PageSizes[0].Width, sizes[i].Width - 1, sizes[i].Width + 1);
                    Assert.InRange(pdf.PageSizes[0].Height, sizes[i].Height - 1, sizes[i].Height + 1);
                }
            }
        }

        [Fact]
        public void ImagePrinterWritesPngOfEachPage()
        {
            DateTime start = DateTime.Now;
            Assert.True(Print(ProjectConfig.ValdalioPrintToImage, "<p style='page-break-after:always'>1</p><p>2</p>", "\"copies\":1,\"pageWidth\":80,\"pageHeight\":40"));
            string[] pngs = FilesSince(ProjectConfig.PATH_VALDALIO_IMG_DESKTOP, "VALDALIO_*.png", start);
            // The page-break style splits the HTML into two pages, so exactly two new PNGs are
            // expected.
            Assert.Equal(2, pngs.Length);
            foreach (string png in pngs)
            {
                using (Image image = Image.FromFile(png))
                {
                    // 80 × 40 mm 每英寸 609.6 像素：1920 × 960
                    Assert.InRange(image.Width, 1915, 1925);
                    Assert.InRange(image.Height, 955, 965);
                }
            }
        }

        [Theory]
        [InlineData("LabelPrinter", 2)]
        [InlineData("", 1)]
        public void PrinterPrintsLabelSizedCopies(string printerName, int copies)
        {
            // 空的 printerName 打印到默认打印机 LabelPrinter；它的默认纸张 Letter 不是 A4、A3，所以用标签纸
            using (PdfDocument pdf = PrintedByCups(() => Assert.True(Print(printerName, "<p>云标 001</p>", "\"copies\":" + copies + ",\"pageWidth\":80,\"pageHeight\":40"))))
            {
                // Every copy shows up as a page of the PDF that cups-pdf writes, so the page count
                // equals copies: 2 for LabelPrinter and 1 for the default printer.
                Assert.Equal(copies, pdf.PageCount);
                // The ranges allow about ±1.5 points around the 80 × 40 mm label size of 226.8 ×
                // 113.4, which rules out the printer's Letter default.
                Assert.InRange(pdf.PageSizes[0].Width, 225f, 228f);
                Assert.InRange(pdf.PageSizes[0].Height, 112f, 115f);
            }
        }

        [Fact]
        public async Task PrinterFailureIsNotReportedAsPrinted()
        {
            // 打印机不存在：用户关掉出错提示框后，网页得到 false
            FormMain form = StartedForm();
            // Print blocks until the error dialog is closed, so it runs on a pool thread while the
            // test looks for the dialog.
            Task<bool> printing = Task.Run(() => Print("NoSuchPrinter", "<p>云标 001</p>", "\"copies\":1,\"pageWidth\":80,\"pageHeight\":40"));
            Form shown = null;
            // Any open form other than the main one is taken to be the error dialog;
            // Application.OpenForms is read on the UI thread.
            Assert.True(SpinWait.SpinUntil(() => (shown = (Form)form.Invoke(new Func<Form>(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form)))) != null, 20000));
            // Close has to run on the UI thread that owns the dialog.
            form.Invoke(new MethodInvoker(shown.Close));
            Assert.False(await printing);
        }

        [Fact]
        public void RawPrintPdfQueuesFileOnPrinter()
        {
            Assert.True(Print(ProjectConfig.ValdalioPrintToPDF, "<p>云标 001</p>", "\"copies\":1,\"pageWidth\":80,\"pageHeight\":40"));
            string file = Path.Combine(ProjectConfig.PATH_VALDALIO_IMG_DESKTOP, "VALDALIO.pdf");
            // The PDF saved by the first print is passed to RawPrintPDF for LabelPrinter, and the
            // PDF that cups-pdf writes must keep its single page.
            using (PdfDocument pdf = PrintedByCups(() => mForm.RawPrintPDF(file, "LabelPrinter")))
            {
                Assert.Equal(1, pdf.PageCount);
            }
        }

        [Fact]
        public void StartShowsTitleCloudPageAndCsobj()
        {
            FormMain form = StartedForm();
            Assert.Equal(ProjectConfig.APP_TITLE, (string)form.Invoke(new Func<string>(() => form.Text)));
            // Source must equal the configured url, or the built-in default when none is set.
            Assert.Equal(new Uri(Config.getUrl()), CloudView().Source);
            Assert.IsType<ScriptCallbackObject>(CloudView().CoreWebView2.HostObjects["csobj"]);
        }
    }
}
