using System.Windows;
using System.Windows.Controls;

namespace 快速弹夹
{
    /// <summary>
    /// CheckSZ_IFCWPF.xaml 的交互逻辑
    /// </summary>
    public partial class CheckSZ_IFCWPF : Window
    {
        /// <summary>
        /// Set only by the confirm button; closing the window any other way leaves it false.
        /// </summary>
        public bool bContinue = false;
        public CheckSZ_IFCWPF()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Pressing OK sets bContinue and closes the window; the caller then reads the path and tag fields.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Set before closing so the caller, reading after the dialog returns, sees the
            // confirmation.
            bContinue = true;
            this.Close();
        }
    }
}
