/*
 * Dialog read by CreateDimForMep after it closes: isContinue says whether to go on, isHasFitting
 * whether to measure over end fittings, and tb_length holds the offset text.
 */
using System.Windows;
using System.Windows.Input;

namespace 快速弹夹
{
    public partial class CreateDimForMepWpf : Window
    {
        public bool isHasFitting;
        public bool isContinue;

        public CreateDimForMepWpf()
        {
            InitializeComponent();
        }

        private void CreateDimForMepWpf_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape and Enter behave like closing and like the button, so keyboard use leaves the
            // same flags.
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

        /// <summary>
        /// RadioButton_Checked clears the flag and RadioButton_Unchecked sets it. Leaving that
        /// button therefore sets it, just as RadioButton_Checked_1 does.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            isHasFitting = false;
        }

        private void RadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            isHasFitting = true;
        }

        private void RadioButton_Checked_1(object sender, RoutedEventArgs e)
        {
            isHasFitting = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            isContinue = true;
            Close();
        }
    }
}
