using DordeTor;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Threading;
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
            if (mForm == null)
            {
                Thread ui = new Thread(() =>
                {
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
            return mForm == null || !mForm.IsHandleCreated ? null : (WebView2)mForm.Invoke(new Func<Control>(() => mForm.Controls["webView2Cloud"]));
        }

        [Fact]
        public void StartShowsTitleCloudPageAndCsobj()
        {
            FormMain form = StartedForm();
            Assert.Equal(ProjectConfig.APP_TITLE, (string)form.Invoke(new Func<string>(() => form.Text)));
            Assert.Equal(new Uri(Config.getUrl()), CloudView().Source);
            Assert.IsType<ScriptCallbackObject>(CloudView().CoreWebView2.HostObjects["csobj"]);
        }
    }
}
