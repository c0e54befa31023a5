// 替身（stand-in）：Microsoft.Web.WebView2.Core 中 FormMain 用到的类型。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2PrintMediaSize { Default, Custom }
    public enum CoreWebView2PrintCollation { Default }
    public enum CoreWebView2PrintColorMode { Default }
    public enum CoreWebView2PrintDuplex { Default }
    public enum CoreWebView2PrintStatus { Succeeded, PrinterUnavailable }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public CoreWebView2NavigationCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; private set; }
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        public string WebMessageAsJson { get; set; }
    }

    public class CoreWebView2Settings
    {
        public bool IsZoomControlEnabled { get; set; } = true;
        public bool AreDevToolsEnabled { get; set; } = true;
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
    }

    /// <summary>
    /// In this stub every setting starts at zero, false or null (copies 0, scale 0, page 0 × 0),
    /// whereas WebView2 starts new print settings at one copy, scale 1 and a Letter page.
    /// </summary>
    public class CoreWebView2PrintSettings
    {
        public bool ShouldPrintBackgrounds { get; set; }
        public bool ShouldPrintHeaderAndFooter { get; set; }
        public CoreWebView2PrintMediaSize MediaSize { get; set; }
        public double PageWidth { get; set; }
        public double PageHeight { get; set; }
        public CoreWebView2PrintCollation Collation { get; set; }
        public CoreWebView2PrintColorMode ColorMode { get; set; }
        public int Copies { get; set; }
        public CoreWebView2PrintDuplex Duplex { get; set; }
        public string HeaderTitle { get; set; }
        public double MarginBottom { get; set; }
        public double MarginLeft { get; set; }
        public double MarginRight { get; set; }
        public double MarginTop { get; set; }
        public double ScaleFactor { get; set; }
        public string PrinterName { get; set; }
    }

    public class CoreWebView2Environment
    {
        // 打印由 Debian 的 chromium 完成；没有它就是无法打印的运行环境
        internal const string CHROMIUM = "/usr/bin/chromium";

        public CoreWebView2PrintSettings CreatePrintSettings()
        {
            if (!File.Exists(CHROMIUM))
            {
                throw new InvalidOperationException(CHROMIUM + " 未安装，无法打印");
            }
            return new CoreWebView2PrintSettings();
        }
    }

    public class CoreWebView2
    {
        private string mDocument;

        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
        public CoreWebView2Environment Environment { get; } = new CoreWebView2Environment();

        /// <summary>
        /// AddHostObjectToScript 交给网页的对象，按名字保存；测试或示例以此扮演网页脚本
        /// </summary>
        public Dictionary<string, object> HostObjects { get; } = new Dictionary<string, object>();

        public Uri DocumentSource { get; private set; }

        internal void SetDocument(Uri source, string document)
        {
            DocumentSource = source;
            mDocument = document;
        }

        public void AddHostObjectToScript(string name, object rawObject)
        {
            // This only stores the object by name, whereas WebView2 exposes it to page script
            // under chrome.webview.hostObjects.
            HostObjects[name] = rawObject;
        }

        public Task<string> AddScriptToExecuteOnDocumentCreatedAsync(string javaScript)
        {
            // Returns a fresh id but never runs the script, unlike WebView2, which injects it into
            // every new document.
            return Task.FromResult(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// 把文档的副本交给 chromium 打印成 PDF；纸张大小和页边距（英寸）以 @page 规则写进副本
        /// </summary>
        public Task<bool> PrintToPdfAsync(string resultFilePath, CoreWebView2PrintSettings printSettings)
        {
            string page = string.Format(CultureInfo.InvariantCulture, "<style>@page {{ size: {0}in {1}in; margin: {2}in {3}in {4}in {5}in; }}</style>",
                printSettings.PageWidth, printSettings.PageHeight, printSettings.MarginTop, printSettings.MarginRight, printSettings.MarginBottom, printSettings.MarginLeft);
            string document = mDocument + page;
            return Task.Run(() =>
            {
                string folder = Path.Combine(Path.GetTempPath(), "webview2_" + Guid.NewGuid().ToString("N"));
                string copy = Path.Combine(folder, "document.html");
                Directory.CreateDirectory(Path.Combine(folder, "profile"));
                File.WriteAllText(copy, document, Encoding.UTF8);
                ProcessStartInfo psi = new ProcessStartInfo(CoreWebView2Environment.CHROMIUM,
                    "--headless --no-sandbox --disable-gpu --disable-quic --no-first-run --disable-background-networking --disable-component-update --disable-sync"
                    + " \"--user-data-dir=" + Path.Combine(folder, "profile") + "\" --no-pdf-header-footer \"--print-to-pdf=" + resultFilePath + "\" \"" + copy + "\"");
                psi.UseShellExecute = false;
                using (Process chromium = Process.Start(psi))
                {
                    chromium.WaitForExit();
                }
                Directory.Delete(folder, true);
                return File.Exists(resultFilePath);
            });
        }

        public Task<CoreWebView2PrintStatus> PrintAsync(CoreWebView2PrintSettings printSettings)
        {
            throw new NotSupportedException("替身不支持 PrintAsync：只有 PrintToPrinter 调用它，没有任务用到");
        }
    }
}
