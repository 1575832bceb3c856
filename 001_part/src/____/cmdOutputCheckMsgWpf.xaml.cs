using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 快速弹夹
{
    public partial class cmdOutputCheckMsgWpf : Window
    {
        private DataTable datatable;
        private ModelCheckManager modelCheckManager;
        private Microsoft.Office.Interop.Word.Application WordApp;
        private Microsoft.Office.Interop.Word.Document WordDoc;
        private Autodesk.Revit.DB.Document _doc;

        public cmdOutputCheckMsgWpf(Autodesk.Revit.DB.Document doc)
        {
            InitializeComponent();
            _doc = doc;
        }

        private void CmdOutputCheckMsgWpf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Dg_mydg_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers count from 1, while the row index counts from 0.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void btn_Plan_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btn_3d_Click(object sender, RoutedEventArgs e)
        {
        }

        private void showPNG(string columnsName)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        public static void SetProgress(ProgressBarWPF wpf, int nIndex)
        {
        }

        private void replacePlanPNG(int i, string targetStr, string fileName, string columnsName)
        {
        }

        private void btn_delete_Click(object sender, RoutedEventArgs e)
        {
            DataRowView row = dg_mydg.SelectedItem as DataRowView;
            if (row != null)
            {
                // Marks the row as deleted in its DataTable, which also removes it from the grid.
                // Nothing happens when no row is selected.
                row.Delete();
            }
        }

        private void btn_apply_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
