// 示例：像 Program 一样启动程序，再扮演网页，通过 csobj 把打印消息发给命令行给出的各台打印机。用法见 README。
using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;

static class PrintLabelExample
{
    [STAThread]
    static void Main(string[] printerNames)
    {
        // FormMain is created here, but its message loop runs on the STA thread below, which
        // leaves this thread free to act as the page and block on each print.
        DordeTor.FormMain form = new DordeTor.FormMain();
        Thread ui = new Thread(() => Application.Run(form));
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        WebView2 view = null;
        // Polls every 200 ms until the control exists and holds csobj. Controls is read through
        // Invoke, and only after the handle exists, because Invoke needs one.
        while (view == null || view.CoreWebView2 == null || !view.CoreWebView2.HostObjects.ContainsKey("csobj"))
        {
            Thread.Sleep(200);
            if (form.IsHandleCreated)
            {
                view = (WebView2)form.Invoke(new Func<Control>(() => form.Controls["webView2Cloud"]));
            }
        }
        DordeTor.ScriptCallbackObject csobj = (DordeTor.ScriptCallbackObject)view.CoreWebView2.HostObjects["csobj"];
        foreach (string printerName in printerNames)
        {
            string message = "{\"action\":\"print\",\"taskId\":7,\"htmlString\":\"<html><body><h1>云标 Label 001</h1></body></html>\",\"printerName\":\""
                + printerName + "\",\"copies\":1,\"pageWidth\":80,\"pageHeight\":40,\"orientation\":0}";
            // PrintALabel blocks until the UI thread finishes, so printers are served one after
            // another, each printing true or false.
            Console.WriteLine(printerName + ": " + csobj.PrintALabel(message));
        }
    }
}
