/*
 * Shows a DataTable in the window's grid. A null table leaves the grid with no items source.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace 快速弹夹
{
    /// <summary>
    /// CheckSZ_IFCWPF_DG.xaml 的交互逻辑
    /// </summary>
    public partial class CheckSZ_IFCWPF_DG : Window
    {
        public CheckSZ_IFCWPF_DG(DataTable dt)
        {
            InitializeComponent();
            dg_1.ItemsSource = dt?.DefaultView;
        }
    }
}
