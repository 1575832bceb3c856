/*
 * Modal angle dialog for the MepCurveCorn_Single command. Confirming stores 30, 40, 60 or 90 in
 * the static ModelessForm_Main.angle and closes the window with DialogResult true. The constructor
 * registers the window in ModelessForm_Main.ModelessFormRef; closing clears that reference and
 * moves every id from ids3 to idsss.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹MEP
{
    public partial class MepCurveCornWPF : Window
    {
        public MepCurveCornWPF()
        {
            InitializeComponent();
            // The MepCurveCorn_Single command closes the window through this reference.
            ModelessForm_Main.ModelessFormRef = this;
            //ios确认按钮
            enter3.Click += Button_Click;
        }

        //窗关闭时
        private void Window_Closed(object sender, EventArgs e)
        {
            ModelessForm_Main.ModelessFormRef = null;
            // Ids are taken from the front, so idsss receives them in their ids3 order and ids3
            // ends empty.
            while (ModelessForm_Main.ids3.Count > 0)
            {
                ModelessForm_Main.idsss.Add(ModelessForm_Main.ids3[0]);
                ModelessForm_Main.ids3.Remove(ModelessForm_Main.ids3[0]);
            }
        }

        //ios确认按钮
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Exactly one of the first three buttons checked gives its angle; any other
            // combination, including none checked, gives 90.
            switch ((bool)angle30.IsChecked, (bool)angle40.IsChecked, (bool)angle60.IsChecked, (bool)angle90.IsChecked)//创建匿名元祖判断
            {
                case (true, false, false, false):
                    ModelessForm_Main.angle = 30;
                    break;
                case (false, true, false, false):
                    ModelessForm_Main.angle = 40;
                    break;
                case (false, false, true, false):
                    ModelessForm_Main.angle = 60;
                    break;
                default:
                    ModelessForm_Main.angle = 90;
                    break;
            }
            //确认后关闭窗口
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        //控制文本框只能输入数字
        private void TextboxHight_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Lets through digits on both key rows, the two period keys and the editing keys.
            // Every other key is marked handled and never reaches the box.
            switch (e.Key)
            {
                case Key.Decimal:
                case Key.OemPeriod:
                case Key.Back:
                case Key.Delete:
                case Key.Left:
                case Key.Right:
                case Key.Tab:
                    break;
                case Key k when (k >= Key.D0 && k <= Key.D9) || (k >= Key.NumPad0 && k <= Key.NumPad9):
                    break;
                default:
                    e.Handled = true;
                    break;
            }
        }
    }
}
