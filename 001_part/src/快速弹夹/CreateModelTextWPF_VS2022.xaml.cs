/*
 * Backs a WPF window whose constructor only loads its XAML. The key-down and OK handlers are
 * empty, so nothing in this class changes IsClose from its initial false.
 */
using Autodesk.Revit.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 快速弹夹
{
    /// <summary>
    /// CreateModelTextWPF.xaml 的交互逻辑
    /// </summary>
    public partial class CreateModelTextWPF : Window
    {
        public bool IsClose=false;
        public CreateModelTextWPF()
        {
            InitializeComponent();
        }

        private void CreateModelTextWPF_KeyDown(object sender, KeyEventArgs e)
        {
        }
        private void Btn_ok_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
