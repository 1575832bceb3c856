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
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        #region
        private void Btn_left_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Btn_top_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
