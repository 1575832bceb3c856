/*
 * Dialog for MepAlignButtom. The button or Enter sets isContinue and copies the cb_1 checkbox into
 * hasBaoWenCheng; Escape or closing the window leaves isContinue false.
 */
using System.Windows;
using System.Windows.Input;

namespace 快速弹夹
{
    public partial class MepAlignButtomWpf : Window
    {
        public bool isContinue;
        public bool hasBaoWenCheng;

        public MepAlignButtomWpf()
        {
            InitializeComponent();
        }

        private void MepAlignButtomWpf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                isContinue = false;
                Close();
            }
            else if (e.Key == Key.Enter)
            {
                Button_Click(sender, e);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate checkbox (null) counts as unchecked.
            hasBaoWenCheng = cb_1.IsChecked == true;
            isContinue = true;
            Close();
        }
    }
}
