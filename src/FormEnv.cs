/*
 * Dialog that tells the user the WebView2 runtime needed for printing is missing or cannot print.
 */
using System.Windows.Forms;

namespace DordeTor
{
    /// <summary>
    /// 打印环境提示：打印标签的浏览器运行环境缺失或无法打印
    /// </summary>
    public partial class FormEnv : Form
    {
        public FormEnv()
        {
            InitializeComponent();
        }
    }
}
