// 替身（stand-in）：Microsoft.Web.WebView2.WinForms.WebView2 控件。
// Linux 上没有 Edge WebView2 运行环境：本控件只读入 Source 处的文档，画出它的地址，不渲染网页、不运行脚本。
using Microsoft.Web.WebView2.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
    }

    public class WebView2 : Control, ISupportInitialize
    {
        private Uri mSource;

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        /// <summary>
        /// WebMessageReceived is never raised in this stub because no page script runs, whereas
        /// WebView2 raises it when the page posts a message.
        /// </summary>
        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        public bool AllowExternalDrop { get; set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        /// <summary>
        /// ZoomFactor is only stored here and starts at 0, whereas WebView2 starts at 1.0 and zooms
        /// the page.
        /// </summary>
        public double ZoomFactor { get; set; }
        public CoreWebView2 CoreWebView2 { get; private set; }

        public Color DefaultBackgroundColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public Uri Source
        {
            get { return mSource; }
            set
            {
                mSource = value;
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(Navigate));
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (mSource != null)
            {
                BeginInvoke(new MethodInvoker(Navigate));
            }
        }

        // 有了句柄和 Source 才创建 CoreWebView2；文档在后台读入，读完在界面线程报 NavigationCompleted
        private void Navigate()
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2();
                CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs());
            }
            Uri source = mSource;
            Task.Run(() => ReadDocument(source)).ContinueWith(t =>
            {
                CoreWebView2.SetDocument(source, t.Result);
                Invalidate();
                NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(t.Result != null));
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private static string ReadDocument(Uri source)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    return client.DownloadString(source);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (CoreWebView2 != null && CoreWebView2.DocumentSource != null)
            {
                e.Graphics.DrawString(CoreWebView2.DocumentSource.ToString(), Font, Brushes.Black, 8, 8);
            }
        }
    }
}
