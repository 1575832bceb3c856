using System.IO;
using System.Windows;
using Autodesk.Revit.UI;

namespace FeatureWpf
{
    /// <summary>
    /// 链接文件夹下所有的rvt文件，已经链接的则重新载入
    /// </summary>
    public partial class LinkRVTByPath : Window
    {
        private UIApplication uiApp;

        public LinkRVTByPath(UIApplication uiApp)
        {
            this.uiApp = uiApp;
            InitializeComponent();
        }

        private void btn_selectPath_Click(object sender, RoutedEventArgs e)
        {
            tb_path.Text = 快速弹夹.Class1.SelectDirectory("选择rvt文件所在的文件夹");
        }

        private void btn_link_Click(object sender, RoutedEventArgs e)
        {
            string path = tb_path.Text.Trim();
            if (!Directory.Exists(path))
            {
                MessageBox.Show("文件夹不存在");
                return;
            }

            // Only the top level of the folder is searched, not its subfolders.
            string[] files = Directory.GetFiles(path, "*.rvt");
            if (files.Length == 0)
            {
                MessageBox.Show("文件夹下没有rvt文件");
                return;
            }

            // Reuses the same reload-or-link logic as linking individually chosen files.
            MessageBox.Show(LinkRVTByFiles.LinkFiles(uiApp.ActiveUIDocument.Document, files));
            this.Close();
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
