using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Window = System.Windows.Window;

namespace 快速弹夹MEP
{
    /// <summary>
    /// TagAvoidWPF.xaml 的交互逻辑
    /// </summary>
    public partial class TagAvoidWPF : Window
    {

        /// <summary>
        /// 自动避让标记属性
        /// </summary>
        public List<XYZ> xyz;
        /// <summary>
        /// IsClose and the two direction flags are public so the caller can read the user's choice
        /// once the dialog returns.
        /// </summary>
        public Boolean IsClose;
        /// <summary>
        /// cb_Top and cb_Left record the choices made through the top and left buttons on the
        /// canvas.
        /// </summary>
        public Boolean cb_Top;
        public Boolean cb_Left;
        public TagAvoidWPF()
        {
            InitializeComponent();
            // 只有确定才清除，关闭或取消都算放弃
            IsClose = true;
        }
        /// <summary>
        /// 选择：勾选全部八个方向
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox cb in new[] { left_top, top, right_top, right, right_buttom, buttom, left_buttom, left })
                cb.IsChecked = true;
        }

        /// <summary>
        /// 确定：勾选的方向按视图的右、上两个方向写入 xyz
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            xyz = new List<XYZ>();
            if (left_top.IsChecked == true) xyz.Add(new XYZ(-1, 1, 0).Normalize());
            if (top.IsChecked == true) xyz.Add(new XYZ(0, 1, 0));
            if (right_top.IsChecked == true) xyz.Add(new XYZ(1, 1, 0).Normalize());
            if (right.IsChecked == true) xyz.Add(new XYZ(1, 0, 0));
            if (right_buttom.IsChecked == true) xyz.Add(new XYZ(1, -1, 0).Normalize());
            if (buttom.IsChecked == true) xyz.Add(new XYZ(0, -1, 0));
            if (left_buttom.IsChecked == true) xyz.Add(new XYZ(-1, -1, 0).Normalize());
            if (left.IsChecked == true) xyz.Add(new XYZ(-1, 0, 0));
            if (xyz.Count == 0)
            {
                MessageBox.Show("请至少勾选一个方向");
                return;
            }
            IsClose = false;
            Close();
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            IsClose = true;
            Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Button_Click_3(sender, e);
        }

        #region
        private void Btn_left_Click(object sender, RoutedEventArgs e)
        {
            // 左侧三个方向一起勾选或取消
            cb_Left = !cb_Left;
            left_top.IsChecked = cb_Left;
            left.IsChecked = cb_Left;
            left_buttom.IsChecked = cb_Left;
        }

        private void Btn_top_Click(object sender, RoutedEventArgs e)
        {
            // 上方三个方向一起勾选或取消
            cb_Top = !cb_Top;
            left_top.IsChecked = cb_Top;
            top.IsChecked = cb_Top;
            right_top.IsChecked = cb_Top;
        }
        #endregion
    }
}
