using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Interop;
using Autodesk.Revit.UI;
using System.Data;
using System.IO;

using Window = System.Windows.Window;
using System.Data.SQLite;

namespace 快速弹夹
{
    /// <summary>
    /// ModelCheckSettingsWpf.xaml 的交互逻辑
    /// </summary>
    public partial class ModelCheckSettingsWpf : Window
    {
        string dbPath;
        DataTable dtMsgType, dtSubject, dtChecker, dtCheckMsg;
        /// <summary>
        /// If any of the checks below fails, the grids stay unbound and the window opens empty.
        /// </summary>
        public ModelCheckSettingsWpf()
        {
            InitializeComponent();

            // These checks test the table-name strings as file paths relative to the working
            // directory.
            if (!File.Exists(ModelCheckManager.tMsgType))
                return;
            if (!File.Exists(ModelCheckManager.tSubjectType))
                return;
            if (!File.Exists(ModelCheckManager.tChecker))
                return;

            // dbPath is never assigned in this class, so these reads are given the field's default
            // value.
            dtMsgType = ModelCheckWpfHelper.FetchDB(dbPath, "select * from " + ModelCheckManager.tMsgType);
            dtSubject = ModelCheckWpfHelper.FetchDB(dbPath, "select * from " + ModelCheckManager.tSubjectType);
            dtChecker = ModelCheckWpfHelper.FetchDB(dbPath, "select * from " + ModelCheckManager.tChecker);
            dtCheckMsg = ModelCheckWpfHelper.FetchDB(dbPath, "select * from " + ModelCheckManager.tCheckMsg);

            dg_msgType.ItemsSource = dtMsgType.DefaultView;
            dg_subjectType.ItemsSource = dtSubject.DefaultView;
            dg_checker.ItemsSource = dtChecker.DefaultView;
            dg_checkMsg.ItemsSource = dtCheckMsg.DefaultView;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                variablesControlWPF sWpf = new variablesControlWPF();
                sWpf.ShowDialog();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
        }
    }
}
