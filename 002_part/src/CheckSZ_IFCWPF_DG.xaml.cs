using System.Windows;
using System.Windows.Controls;

namespace 快速弹夹


{
    /// <summary>
    /// CheckSZ_IFCWPF_DG.xaml 的交互逻辑
    /// </summary>
    public partial class CheckSZ_IFCWPF_DG : Window
    {
        public CheckSZ_IFCWPF_DG(System.Data.DataTable dt)
        {
            InitializeComponent();


            // Rows come from the table's default view, so columns follow the table's columns; a
            // null table throws here.
            dg_1.ItemsSource = dt.DefaultView;

        }
    }
}
