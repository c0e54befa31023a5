// 替身（stand-in）：Microsoft.Web.WebView2.Core 中 FormMain 用到的类型。
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2PrintMediaSize { Default, Custom }
    public enum CoreWebView2PrintCollation { Default, Collated, Uncollated }
    public enum CoreWebView2PrintColorMode { Default, Color, Grayscale }
    public enum CoreWebView2PrintDuplex { Default, OneSided, TwoSidedLongEdge, TwoSidedShortEdge }
    public enum CoreWebView2PrintStatus { Succeeded, PrinterUnavailable, OtherError }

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
        public CoreWebView2PrintSettings CreatePrintSettings()
        {
            throw new NotSupportedException("打印在下一步加入");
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
            HostObjects[name] = rawObject;
        }

        public Task<string> AddScriptToExecuteOnDocumentCreatedAsync(string javaScript)
        {
            return Task.FromResult(Guid.NewGuid().ToString());
        }

        public Task<bool> PrintToPdfAsync(string resultFilePath, CoreWebView2PrintSettings printSettings)
        {
            throw new NotSupportedException("打印在下一步加入");
        }

        public Task<CoreWebView2PrintStatus> PrintAsync(CoreWebView2PrintSettings printSettings)
        {
            throw new NotSupportedException("打印在下一步加入");
        }
    }
}
