using System.Windows;

namespace 快速弹夹
{
    /// <summary>
    /// ProgressBarWPF.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressBarWPF : Window
    {
        public ProgressBarWPF()
        {
            InitializeComponent();
        }
    }
}
