/*
 * A modal dialog that collects options for splitting MEP curves. Button_Click copies the two
 * checkbox states into the public fields, sets DialogResult and closes, so a caller reads
 * isStartToEnd and isHasUnion after ShowDialog returns. On load the standard-length box takes
 * focus; a key filter limits one box to numeric keys, and the minimum-length box selects its text
 * when focused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 快速弹夹MEP
{
    /// <summary>
    /// AutoSpiltMepWPF.xaml 的交互逻辑
    /// </summary>
    public partial class AutoSpiltMepWPF : Window
    {
        public bool isStartToEnd = false;
        public bool isHasUnion = false;
        public AutoSpiltMepWPF()
        {
            InitializeComponent();
        }
        #region 事件
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, and the casts hold because neither checkbox is three-state.
            // isStartToEnd takes the start-point choice from cb_dir.
            isStartToEnd = (bool)cb_dir.IsChecked;
            isHasUnion = (bool)cb_hasUnion.IsChecked;
            // With a window opened by ShowDialog, setting DialogResult to true ends the dialog and
            // makes ShowDialog return true.
            DialogResult = true;
            this.Close();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TextboxStandardLength.Focus();
        }
        private void TextboxHight_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //如果输入的不是Backspace键,并且不是数字键或小数点
            Key key = e.Key;
            bool isDigit = (key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9);
            // Any other key is swallowed, including Tab and the arrow keys, and a message box
            // appears for each one.
            if (!isDigit && key != Key.Decimal && key != Key.OemPeriod && key != Key.Delete && key != Key.Back)
            {
                e.Handled = true;
                MessageBox.Show(this, "Please enter a double value!");
            }
        }

        private void TextboxMinLength_GotFocus(object sender, RoutedEventArgs e)
        {
            TextboxMinLength.SelectAll();
        }
        #endregion
    }
}
