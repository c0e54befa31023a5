/*
 * COM-visible object handed to the page as csobj. Each PrintALabel call runs FormMain.PrintALabel
 * on the UI thread through Invoke, then blocks the calling thread until the returned task yields
 * true or false.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace DordeTor
{
    /// <summary>
    /// 交给网页的脚本对象 csobj / csobj_sync
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScriptCallbackObject
    {
        private FormMain mForm;

        public ScriptCallbackObject(FormMain form)
        {
            mForm = form;
        }

        /// <summary>
        /// 网页调用 csobj.PrintALabel(json) 打印标签：在界面线程上开始打印，本线程等待结果，界面照常运行
        /// </summary>
        public bool PrintALabel(string message)
        {
            Task<bool> task = (Task<bool>)mForm.Invoke(new Func<Task<bool>>(() => mForm.PrintALabel(message)));
            return task.Result;
        }
    }
}
