/*
 * Collects four optional values (tb_NS, tb_EW, tb_EL, tb_Angel), each with its own tick box, plus
 * a unit choice, a cn_2 option and a folder path. On OK it checks the ticked numbers and packs
 * everything into a BasePointClass in bpc. It then copies the folder text into strProjectFilePath
 * and sets isContinue, so the caller can read these public fields once the window closes.
 */
using Autodesk.Revit.UI;
using System;
using System.Windows;
using System.Windows.Controls;
namespace 快速弹夹
{
    /// <summary>
    /// BasePointSetterWPF.xaml 的交互逻辑
    /// </summary>
    public partial class BasePointSetterWPF : Window
    {
        public string strProjectFilePath;
        public bool isContinue = false;
        public BasePointClass bpc;
        public BasePointSetterWPF()
        {
            InitializeComponent();
        }
        private void Btn_ProjectFilePath(object sender, RoutedEventArgs e)
        {
            string path = Class1.SelectDirectory("Dialog Title");
            tb_projectFilePath.Text = path;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A ticked value that is not a number is refused, in either unit, before anything is set.
            foreach (var box in new[] { Tuple.Create(cb_NS, tb_NS), Tuple.Create(cb_EW, tb_EW), Tuple.Create(cb_EL, tb_EL), Tuple.Create(cb_Angel, tb_Angel) })
            {
                // Only ticked boxes are checked. An empty or non-numeric entry such as "12a" shows
                // a message naming the box and returns, leaving bpc and isContinue unchanged.
                if (box.Item1.IsChecked == true && !double.TryParse(box.Item2.Text.Trim(), out _)) { MessageBox.Show("请输入数字：" + box.Item1.Content); return; }
            }
            int X_Select = 0;
            if (cn_2.IsChecked == true)
            {
                X_Select = 1;
            }
            // The angle is passed as trimmed text in both branches. An index other than 0 or 1
            // leaves bpc unassigned, yet isContinue is still set.
            if (cb_Unit.SelectedIndex == 0)
            {
                bpc = new BasePointClass(Class1.mmToFoot(tb_NS.Text.Trim()), cb_NS.IsChecked,
                                       Class1.mmToFoot(tb_EW.Text.Trim()), cb_EW.IsChecked,
                                       Class1.mmToFoot(tb_EL.Text.Trim()), cb_EL.IsChecked,
                                       tb_Angel.Text.Trim(), cb_Angel.IsChecked,
                                       X_Select);
            }
            else if (cb_Unit.SelectedIndex == 1)
            {
                // Only each result's value is kept. The NS flag alone is passed on, as the last
                // argument.
                Tuple<bool, double> bool_NS = Class1.feetToMetres(tb_NS.Text.Trim());
                bpc = new BasePointClass(bool_NS.Item2, cb_NS.IsChecked,
                        Class1.feetToMetres(tb_EW.Text.Trim()).Item2, cb_EW.IsChecked,
                        Class1.feetToMetres(tb_EL.Text.Trim()).Item2, cb_EL.IsChecked,
                        tb_Angel.Text.Trim(), cb_Angel.IsChecked,
                        X_Select, bool_NS.Item1);
            }

            strProjectFilePath = tb_projectFilePath.Text.Trim();


            this.Close();
            // This is the only place isContinue becomes true, so closing the window any other way
            // leaves it false.
            isContinue = true;
        }
    }
}
