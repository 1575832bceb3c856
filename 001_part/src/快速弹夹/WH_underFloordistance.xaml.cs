using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 快速弹夹
{
    /// <summary>
    /// WH_underFloordistance.xaml 的交互逻辑
    /// </summary>
    public partial class WH_underFloordistance : Window
    {
        /// <summary>
        /// gridView1 lists the 23 preset distances in mm, then the custom entry at index 23,
        /// whose value is typed into textbox1.
        /// </summary>
        public WH_underFloordistance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Typing a custom value selects the custom entry.
        /// </summary>
        private void textbox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            gridView1.SelectedIndex = gridView1.Items.Count - 1;
        }

        private void gridView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            btn_ok_Click(sender, e);
        }

        /// <summary>
        /// OK (or Enter) gives ShowDialog true; Cancel, Escape and the close button give false.
        /// </summary>
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
