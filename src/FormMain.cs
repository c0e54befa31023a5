/*
 * Turns a print request from the hosted web page into printed output. PrintALabel parses a JSON
 * request into shared fields, writes its HTML to a file and points the hidden wvPrintPreview at
 * it. It then polls until wvPrintPreview_NavigationCompleted has run PrintToPDF and raised
 * mPrintCompeleted. PrintToPDF renders the page to a PDF and then either keeps it, renders each
 * page to PNG files, or prints it through PdfiumViewer. The m-fields carry one job's state between
 * these steps, so jobs must run one at a time.
 */
using DoYs.Framework.Util;
using Microsoft.Web.WebView2.Core;
using PdfiumViewer;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DordeTor
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Set true when PrintALabel starts a job and false after PrintToPDF or PrintToPrinter
        /// succeeds.
        /// </summary>
        private bool mPrinting = false;
        private int mCopies = 1;
        /// <summary>
        /// Label size in millimetres; the print code divides it by 25.4 to get inches.
        /// </summary>
        private float mPageWidth = 80f;
        private float mPageHeight = 40f;
        private string mPrinterName = null;
        private string mTaskId = "0";
        /// <summary>
        /// An orientation of 1 or 3 swaps page width and height in every size calculation; any
        /// other value keeps them as given.
        /// </summary>
        private int mOrientation = 0;
        /// <summary>
        /// Handshake with PrintALabel: the navigation handler writes mPrintSucceeded first, then
        /// sets this flag, which ends the polling loop.
        /// </summary>
        private bool mPrintCompeleted = false;
        private bool mPrintSucceeded = false;
        private bool mHasSetCSObj = false;

        public FormMain()
        {
            InitializeComponent();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Source is set again from Config, so the URL set in the designer is replaced at load
        /// time.
        /// </summary>
        private void FormMain_Load(object sender, System.EventArgs e)
        {
            this.Text = ProjectConfig.APP_TITLE;
            csobj = new ScriptCallbackObject(this);
            this.webView2Cloud.Source = new Uri(Config.getUrl());
        }

        private void webView2Cloud_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Needs a live CoreWebView2, so it is called from the initialization-completed handler; if
        /// CoreWebView2 is still null, nothing is registered.
        /// </summary>
        private void setCSObject()
        {

            if (this.webView2Cloud != null && this.webView2Cloud.CoreWebView2 != null)
            {
                //设置js 与 webview2 对象进行沟通
                this.webView2Cloud.CoreWebView2.AddHostObjectToScript("csobj", this.csobj);
                // These scripts run on every new document, so each page gets global csobj (async
                // proxy) and csobj_sync (sync proxy) without looking up hostObjects itself.
                this.webView2Cloud.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync("var csobj = window.chrome.webview.hostObjects.csobj");
                this.webView2Cloud.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync("var csobj_sync = window.chrome.webview.hostObjects.sync.csobj");
            }
        }
        private void webView2Cloud_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            // In debug builds zoom, dev tools and the context menu keep their defaults.
            if (!Config.isDebug)
            {
                this.webView2Cloud.CoreWebView2.Settings.IsZoomControlEnabled = false;    //禁止鼠标滚轮缩放，订制为只能上面菜单缩放；
                this.webView2Cloud.CoreWebView2.Settings.AreDevToolsEnabled = false;        // 屏蔽 开发者工具
                this.webView2Cloud.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;        //禁用右键菜单
            }
            setCSObject();
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close is cancelled unless the user presses OK in the confirmation box.
            if (
             MessageBox.Show("确定要退出【" + ProjectConfig.APP_TITLE + "】吗？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.OK
            )
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs when the preview page built by PrintALabel has loaded, and is the second half of
        /// that job.
        /// </summary>
        async void wvPrintPreview_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Only ValdalioPrintToPDF passes false, which keeps the PDF as the output; every other
            // printer name, including ValdalioPrintToImage, passes true so the PDF is printed or
            // rendered afterwards.
            if (mPrinterName == ProjectConfig.ValdalioPrintToPDF)
            {
                mPrintSucceeded = await this.PrintToPDF((Microsoft.Web.WebView2.WinForms.WebView2)sender,false);
            }
            else if(mPrinterName== ProjectConfig.ValdalioPrintToImage)
            {
                mPrintSucceeded = await this.PrintToPDF((Microsoft.Web.WebView2.WinForms.WebView2)sender,true);
            }
            else
            {
                mPrintSucceeded = await this.PrintToPDF((Microsoft.Web.WebView2.WinForms.WebView2)sender,true);
            }
          
            // Rebuilds the path that saveHtmlFile used for this mTaskId, so the temporary HTML is
            // removed once printing is done.
            string strPath = System.IO.Path.Combine(Application.StartupPath, "web_print_preview_" + mTaskId + ".html");
            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }
            // Set last so PrintALabel reads mPrintSucceeded only after it has been written.
            this.mPrintCompeleted=true;
        }

        /// <summary>
        /// Expects JSON with taskId (integer), htmlString, printerName, copies, pageWidth,
        /// pageHeight and an optional orientation; GetProperty throws on any required property that
        /// is absent.
        /// </summary>
        public async Task<bool> PrintALabel(string message)
        {
            

            JsonDocument doc = JsonDocument.Parse(message);
            JsonElement root = doc.RootElement;
            string action = root.GetProperty("action").GetString();
            mTaskId = root.GetProperty("taskId").GetInt32() + "";
            string html = root.GetProperty("htmlString").GetString();
            mPrinterName = root.GetProperty("printerName").GetString();
            // A null or blank printer name falls back to the default printer that a new
            // PrintDocument reports.
            if (mPrinterName == null || mPrinterName.Trim().Length == 0)
            {
                PrintDocument pdoc = new PrintDocument();

                mPrinterName = pdoc.PrinterSettings.PrinterName;
            }
            // copies, pageWidth and pageHeight may arrive as JSON numbers or as strings; strings
            // are parsed, the sizes with invariant culture so "80.5" is read the same on any
            // locale.
            if (root.GetProperty("copies").ValueKind == JsonValueKind.Number)
            {
              
                mCopies = root.GetProperty("copies").GetInt32();
            }
            else
            {
                mCopies = int.Parse(root.GetProperty("copies").GetString());
            }
            if (root.GetProperty("pageWidth").ValueKind == JsonValueKind.Number)
            {
                
                mPageWidth = (float)root.GetProperty("pageWidth").GetDecimal();
            }
            else
            {
                mPageWidth = float.Parse(root.GetProperty("pageWidth").GetString(), System.Globalization.CultureInfo.InvariantCulture);
            }
            if (root.GetProperty("pageHeight").ValueKind == JsonValueKind.Number)
            {
                
                mPageHeight = (float)root.GetProperty("pageHeight").GetDecimal();
            }
            else
            {
                mPageHeight = float.Parse(root.GetProperty("pageHeight").GetString(), System.Globalization.CultureInfo.InvariantCulture);
            }
            // A missing or non-integer orientation is caught and treated as 0.
            try
            {
                JsonElement ori = root.GetProperty("orientation");
                mOrientation = ori.GetInt32();

            }
            catch (Exception)
            {
                this.mOrientation = 0;
            }
            doc.Dispose();


            mPrinting = true;
            Log.Info("任务单" + mTaskId + "开始打印");

            // Navigating the preview to the saved file is what triggers
            // wvPrintPreview_NavigationCompleted and so the actual print.
            string strPath = saveHtmlFile(html,mTaskId);
            mPrintCompeleted = false;
            
            wvPrintPreview.Source = new Uri(strPath);
            // Polls every 500 ms for at most 60 rounds, about 30 seconds; on timeout it returns
            // false without waiting for the handler.
            int times = 0;
            while (!this.mPrintCompeleted)
            {
                if (times >= 60)
                {
                    break;
                }
                await Task.Delay(500);
                times++;
            }
            if(this.mPrintCompeleted)
                return mPrintSucceeded;
            return false;
        }




        /// <summary>
        /// Writes the HTML as UTF-8 into the startup folder, overwriting any file for the same task
        /// id.
        /// </summary>
        private string saveHtmlFile(string html,string taskId)
        {
            string strPath = System.IO.Path.Combine(Application.StartupPath, "web_print_preview_" + taskId + ".html");
            File.WriteAllText(strPath, html, System.Text.Encoding.UTF8);
            return "file:///" + strPath.Replace("\\", "/") + "?rnc=" + DateTime.Now.Ticks.ToString();
        }

        /// <summary>
        /// Returns true only when PrintToPdfAsync reports success; failures show a message box and
        /// return false.
        /// </summary>
        private async Task<bool> PrintToPDF(Microsoft.Web.WebView2.WinForms.WebView2 wvPrintPreview,bool printToPrinter)
        {
            // The outer catch handles errors the inner handlers do not reach, such as those thrown
            // while building the print settings; it logs them and opens FormEnv modally.
            try
            {
            const string TITLE = "云标打印到矢量PDF任务";

            CoreWebView2PrintSettings printSettings = GetSelectedPrinterPrintSettings(wvPrintPreview, mPrinterName, true);
          
            try
            {
                string strPdfFilePath;
                // When the PDF is only an intermediate step, every *.pdf in the startup folder is
                // deleted first, each failed delete logged and skipped, then a new
                // temp_<random>.pdf name is chosen.
                if (!this.mPrinterName.Equals(ProjectConfig.ValdalioPrintToPDF) & printToPrinter)
                {

                    string[] files = System.IO.Directory.GetFiles(Application.StartupPath, "*.pdf");
                    for (int i = 0; i < files.Length; i++)
                    {
                        try
                        {
                            System.IO.File.Delete(files[i]);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex.Message);
                        }
                    }
                    strPdfFilePath = System.IO.Path.Combine(Application.StartupPath, "temp_" + new Random(DateTime.Now.Millisecond).Next().ToString() + ".pdf");
                }
                else
                {
                    // For the PDF-only printer the output is always VALDALIO.pdf in the desktop
                    // image folder, and any previous copy is deleted before writing.
                    strPdfFilePath = UtilFile.Combine(ProjectConfig.PATH_VALDALIO_IMG_DESKTOP, "VALDALIO.pdf");
                    try
                    {
                        System.IO.File.Delete(strPdfFilePath);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message);
                    }
       
                }
                // Applies the requested copy count to the PDF settings, overriding the 1 set in
                // GetSelectedPrinterPrintSettings.
                printSettings.Copies = mCopies;

                bool isSuccess = await wvPrintPreview.CoreWebView2.PrintToPdfAsync(strPdfFilePath, printSettings);
                if (isSuccess)
                {
                    Log.Info("标签打印任务PrintToPDF打印成功");
                    mPrinting = false;
                    if (!mPrinterName.Equals(ProjectConfig.ValdalioPrintToPDF) & printToPrinter)
                    {
                        // The generated PDF is loaded back with PdfiumViewer and disposed when
                        // this block ends.
                        using (var pd = PdfDocument.Load(strPdfFilePath))
                        {

                            // The image printer name renders PNG files instead of sending anything
                            // to a printer.
                            if (mPrinterName.Equals(ProjectConfig.ValdalioPrintToImage))
                            {
                                PrintToDesktop(pd);
                            }
                            else
                            {
                                // ShrinkToMargin fits each PDF page into the printable area of the
                                // paper.
                                PrintDocument printDoc = pd.CreatePrintDocument(PdfPrintMode.ShrinkToMargin);

                                printDoc.PrinterSettings.PrinterName = mPrinterName;
                                printDoc.PrinterSettings.Copies = (Int16)mCopies;

                                // A printer whose default paper is A4 or A3 keeps that paper,
                                // unless it is the XPS writer; every other case gets a custom
                                // label paper size.
                                if ((printDoc.DefaultPageSettings.PaperSize.PaperName.Equals("A4")
                                 || printDoc.DefaultPageSettings.PaperSize.PaperName.Equals("A3"))
                                 && !mPrinterName.Equals("Microsoft XPS Document Writer"))
                                {
                                }
                                else
                                {
                                    if ((mOrientation == 1) || (mOrientation == 3))
                                    {
                                        // PaperSize takes hundredths of an inch: 80 mm × 40 mm
                                        // gives 80/25.4×100 ≈ 314 by 157; orientation 1 or 3
                                        // passes them swapped, 157 by 314.
                                        PaperSize ps = new PaperSize("云标标签纸", (int)(this.mPageHeight / 25.4 * 100.0), (int)(this.mPageWidth / 25.4 * 100.0));

                                        printDoc.DefaultPageSettings.PaperSize = ps;
                                    }
                                    else
                                    {
                                        PaperSize ps = new PaperSize("云标标签纸", (int)(this.mPageWidth / 25.4 * 100.0), (int)(this.mPageHeight / 25.4 * 100.0));

                                        printDoc.DefaultPageSettings.PaperSize = ps;
                                    }
                                }

                                // StandardPrintController sends pages to the spooler without
                                // showing the default printing progress dialog.
                                printDoc.PrintController = new StandardPrintController();
                                printDoc.PrinterSettings.PrintFileName = "144";
                                printDoc.Print();
                            }
                        }
                    }

                    // Success means the PDF was produced; the follow-up print or PNG rendering has
                    // no separate result.
                    return true;
                }
                else
                {
                    ShowMessage("标签打印任务PrintToPDF打印失败");
                }
            }
            catch (ArgumentException ex)
            {
                ShowMessage("Invalid settings provided for the specified printer," + ex.Message);
            }
            catch (Exception ex)
            {
                ShowMessage("Printing " + TITLE + " document already in progress," + ex.Message);
            }
            finally
            {

            }
            }catch(Exception ex)
            {
                Log.Error(ex.Message);
                FormEnv fEnv = new FormEnv();
                fEnv.ShowDialog();
            }

            return false;
        }

        /// <summary>
        /// Hands the PDF file to the RawPrint library for the named printer.
        /// </summary>
        public void RawPrintPDF(string pdfFileName, string printerName)
        {
            RawPrint.IPrinter cp = new RawPrint.Printer();
            cp.PrintRawFile(printerName, pdfFileName, false);
        }

        /// <summary>
        /// Prints by letting Windows open the file with the PrintTo verb, so whichever application
        /// is registered for the file extension does the printing.
        /// </summary>
        public void PrintWithPrintTo(string pdfFileName, string printerName)
        {
            PrintDocument pd = new PrintDocument();
            pd.DefaultPageSettings.PrinterSettings.PrinterName = printerName; //设置指定打印的打印机名称
            Process myproc = new Process();
            //this will be the well known verb to tel windows to print ( found in registry,under the extension )
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.UseShellExecute = true;
            psi.Verb = "PrintTo";
            psi.CreateNoWindow = true;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            // The printer name is quoted so names containing spaces reach the handler as one
            // argument.
            psi.Arguments = "\"" + printerName + "\"";
            psi.FileName = pdfFileName;
            myproc.StartInfo = psi;
            myproc.Start();
        }



        /// <summary>
        /// Writes each PDF page as a PNG into the desktop image folder, named
        /// VALDALIO_&lt;timestamp&gt;_&lt;page&gt;.png.
        /// </summary>
        public void PrintToDesktop(PdfDocument pd)
        {
            ///根据打印机分辨率 计算需要打印的图片方法
            //图片宽度：= 页宽度*DPI；
            //图片高度：= 页面高*DPI；
            float PIXELS_PER_INCH = 609.6f;
            int pageCount = pd.PageCount;
            // Taken once per call so all pages of one document share the same timestamp, with a
            // four-digit page index keeping them ordered.
            string timestamp = DateTime.Now.ToString("yyMMddHHmmss");
            for (int i = 0; i <= pageCount - 1; i++)
            {
                Size sizePixels = new Size();
                // PDF page sizes are in points (72 per inch); an 80 mm page is about 226.8 pt, and
                // 226.8/72×609.6 ≈ 1920 pixels.
                sizePixels.Width = (int)(pd.PageSizes[i].Width / 72.0f * PIXELS_PER_INCH);
                sizePixels.Height = (int)(pd.PageSizes[i].Height / 72.0f * PIXELS_PER_INCH);
                string label_filename = UtilFile.Combine(ProjectConfig.PATH_VALDALIO_IMG_DESKTOP, "VALDALIO_" + timestamp + "_" + i.ToString("0000") + ".png");
                using (Bitmap bitmap = new System.Drawing.Bitmap(sizePixels.Width, sizePixels.Height))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        // Renders at 96 dpi into a rectangle as large as the whole bitmap, so the
                        // page is stretched to fill the computed pixel size.
                        pd.Render(i, graphics, 96.0f, 96.0f, new Rectangle(0, 0, sizePixels.Width, sizePixels.Height), true);
                    }
                    bitmap.Save(label_filename, System.Drawing.Imaging.ImageFormat.Png);
                }

            }
        }

        /// <summary>
        /// Prints the preview page directly through WebView2, using mPrinterName or the XPS writer
        /// when no name is set.
        /// </summary>
        private async Task<bool> PrintToPrinter(Microsoft.Web.WebView2.WinForms.WebView2 wvPrintPreview)
        {
            string printerName = "Microsoft XPS Document Writer";

            if (mPrinterName != null)
            {
                printerName = mPrinterName;
            }
            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = printerName; //设置指定打印的打印机名称

            CoreWebView2PrintSettings printSettings;
            // The A4/A3 test on the printer's default paper chooses which flag value is passed to
            // GetSelectedPrinterPrintSettings.
            if ((pd.DefaultPageSettings.PaperSize.PaperName.Equals("A4")
                || pd.DefaultPageSettings.PaperSize.PaperName.Equals("A3"))
                && !printerName.Equals("Microsoft XPS Document Writer"))
            {
                printSettings = GetSelectedPrinterPrintSettings(wvPrintPreview, printerName, false);
            }
            else
            {
                printSettings = GetSelectedPrinterPrintSettings(wvPrintPreview, printerName, true);
            }

            const string TITLE = "云标打印任务";

            try
            {
                printSettings.Copies = mCopies;
                printSettings.PrinterName = printerName;
                // Each status other than Succeeded is only logged, and the method returns false.
                CoreWebView2PrintStatus printStatus = await wvPrintPreview.CoreWebView2.PrintAsync(printSettings);
                if (printStatus == CoreWebView2PrintStatus.Succeeded)
                {
                    Log.Info("标签打印任务打印成功");
                    mPrinting = false;
                    return true;
                }
                else if (printStatus == CoreWebView2PrintStatus.PrinterUnavailable)
                {
                    Log.Error("Selected printer is not found, not available, offline or error state");
                }
                else
                {
                    Log.Error("Printing " + TITLE + " document to printer is failed");
                }
            }
            catch (ArgumentException)
            {
                Log.Error("Invalid settings provided for the specified printer");
            }
            catch (Exception)
            {
                Log.Error("Printing " + TITLE + " document already in progress");
            }
            finally
            {

            }

            return false;
        }


        /// <summary>
        /// 获取打印
        /// </summary>
        /// <param name="wvPrintPreview"></param>
        /// <param name="printerName"></param>
        /// <returns></returns>
        private CoreWebView2PrintSettings GetSelectedPrinterPrintSettings(Microsoft.Web.WebView2.WinForms.WebView2 wvPrintPreview, string printerName, bool customPaperSize)
        {
            // Builds settings for the current job: a custom page size in inches from the label
            // millimetres, with backgrounds, header and footer turned off.
            CoreWebView2PrintSettings printSettings = wvPrintPreview.CoreWebView2.Environment.CreatePrintSettings();
            printSettings.ShouldPrintBackgrounds = false; //网页要打印背景，打印出来颜色异常
            printSettings.ShouldPrintHeaderAndFooter = false;

            try
            {
                printSettings.MediaSize = CoreWebView2PrintMediaSize.Custom;

                // Orientation 1 or 3 swaps the sides: for 80 × 40 mm the page becomes about 1.575
                // in wide and 3.150 in high.
                if ((mOrientation == 1) || (mOrientation == 3))
                {
                    //四边形:横放,
                    printSettings.PageHeight = this.mPageWidth / 25.4f;
                    printSettings.PageWidth = this.mPageHeight / 25.4f;
                }
                else
                {
                    printSettings.PageWidth = this.mPageWidth / 25.4f;
                    printSettings.PageHeight = this.mPageHeight / 25.4f;
                }
            }
            catch (Exception ex)
            {
                Log.Info(ex.Message);
            }
            printSettings.Collation = CoreWebView2PrintCollation.Default;
            printSettings.ColorMode = CoreWebView2PrintColorMode.Default;
            // Zero margins and a scale of 1 keep the label content at its designed size; callers
            // replace this copy count with mCopies.
            printSettings.Copies = 1;
            printSettings.Duplex = CoreWebView2PrintDuplex.Default;
            printSettings.HeaderTitle = "云标标签打印";
            printSettings.MarginBottom = 0;
            printSettings.MarginLeft = 0;
            printSettings.MarginRight = 0;
            printSettings.MarginTop = 0;
            printSettings.ScaleFactor = 1;

            return printSettings;
        }

        private void ShowMessage(string message)
        {
            MessageBox.Show(message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        private void webView2Cloud_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // WebMessageAsJson returns the message as JSON text, so a plain string message arrives
            // quoted and a substring test still matches it.
            string content = e.WebMessageAsJson;

            if (content.IndexOf("main loaded") >= 0)
            {
            }
        }

    }
}
