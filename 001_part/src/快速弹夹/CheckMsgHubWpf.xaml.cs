/*
 * Shows a caller's DataTable in a grid and, once the window closes, leaves the user's choice in
 * public fields: isContinue says whether they went on, and selectIndex says which row they picked.
 */
using System.Data;
using System.Windows;
using System.Windows.Input;

namespace 快速弹夹
{
    public partial class CheckMsgHubWpf : Window
    {
        private string dbPath;
        private DataTable dtCheckMsg;
        /// <summary>
        /// Stays 0 when Escape or the title bar closes the window, so it is meaningful only when
        /// isContinue is true.
        /// </summary>
        public int selectIndex;
        /// <summary>
        /// Stays false unless the button or a row double-click closed the window.
        /// </summary>
        public bool isContinue;

        public CheckMsgHubWpf(DataTable dtCheckMsg)
        {
            InitializeComponent();
            this.dtCheckMsg = dtCheckMsg;
            dg_checkMsg.ItemsSource = dtCheckMsg.DefaultView;
        }

        private void CheckMsgHubWpf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                isContinue = false;
                Close();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // This is -1 when no row is selected, and the window still closes with isContinue
            // true.
            selectIndex = dg_checkMsg.SelectedIndex;
            isContinue = true;
            Close();
        }

        private void dg_checkMsg_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no row selected does nothing.
            if (dg_checkMsg.SelectedIndex < 0)
            {
                return;
            }
            selectIndex = dg_checkMsg.SelectedIndex;
            isContinue = true;
            Close();
        }
    }
}
