using System.Windows;
using System.Windows.Controls;

namespace 快速弹夹
{
    /// <summary>
    /// CheckSZ_IFCWPF.xaml 的交互逻辑
    /// </summary>
    public partial class CheckSZ_IFCWPF : Window
    {
        /// <summary>
        /// Stays false because the OK handler never sets it, so callers read it as cancelled.
        /// </summary>
        public bool bContinue = false;
        public CheckSZ_IFCWPF()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Pressing OK neither closes the window nor reads the path and tag fields.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
