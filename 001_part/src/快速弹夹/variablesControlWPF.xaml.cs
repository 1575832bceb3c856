using System.Windows;

namespace 快速弹夹
{
    /// <summary>
    /// variablesControlWPF.xaml 的交互逻辑
    /// </summary>
    public partial class variablesControlWPF : Window
    {
        public variablesControlWPF()
        {
            InitializeComponent();
        }
    }
}
