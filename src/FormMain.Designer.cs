namespace DordeTor
{
    partial class FormMain
    {




        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.webView2Cloud = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.wvPrintPreview = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.webView2Cloud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wvPrintPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // webView2Cloud
            // 
            this.webView2Cloud.AllowExternalDrop = true;
            this.webView2Cloud.CreationProperties = null;
            this.webView2Cloud.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView2Cloud.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView2Cloud.Location = new System.Drawing.Point(0, 0);
            this.webView2Cloud.Margin = new System.Windows.Forms.Padding(1);
            this.webView2Cloud.Name = "webView2Cloud";
            this.webView2Cloud.Size = new System.Drawing.Size(1283, 681);
            this.webView2Cloud.Source = new System.Uri("https://www.labelhost.example:7080/UI/project/aprint/html/login/dl.html", System.UriKind.Absolute);
            this.webView2Cloud.TabIndex = 0;
            this.webView2Cloud.ZoomFactor = 1D;
            this.webView2Cloud.CoreWebView2InitializationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>(this.webView2Cloud_CoreWebView2InitializationCompleted);
            this.webView2Cloud.NavigationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs>(this.webView2Cloud_NavigationCompleted);
            this.webView2Cloud.WebMessageReceived += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs>(this.webView2Cloud_WebMessageReceived);
            // 
            // wvPrintPreview
            // 
            this.wvPrintPreview.AllowExternalDrop = true;
            this.wvPrintPreview.CreationProperties = null;
            this.wvPrintPreview.DefaultBackgroundColor = System.Drawing.Color.White;
            this.wvPrintPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wvPrintPreview.Location = new System.Drawing.Point(0, 0);
            this.wvPrintPreview.Name = "wvPrintPreview";
            this.wvPrintPreview.Size = new System.Drawing.Size(1283, 681);
            this.wvPrintPreview.TabIndex = 1;
            this.wvPrintPreview.ZoomFactor = 1D;
            this.wvPrintPreview.NavigationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs>(this.wvPrintPreview_NavigationCompleted);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1283, 681);
            this.Controls.Add(this.webView2Cloud);
            this.Controls.Add(this.wvPrintPreview);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "云标标签打印软件";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.webView2Cloud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wvPrintPreview)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private ScriptCallbackObject csobj;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2Cloud;
        private Microsoft.Web.WebView2.WinForms.WebView2 wvPrintPreview;

    }
}
