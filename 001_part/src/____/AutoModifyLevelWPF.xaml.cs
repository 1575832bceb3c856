using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace 快速弹夹
{
    /// <summary>
    /// Interaction logic for AutoModifyLevelWPF.xaml
    /// </summary>
    public partial class AutoModifyLevelWPF : System.Windows.Window
    {
        /// <summary>
        /// Public results for the caller. Both stay at their defaults until Button_Click sets them.
        /// </summary>
        public int selectIndex;
        public bool isContinue;

        /// <summary>
        /// The level list is not stored or shown in aryFloors.
        /// </summary>
        public AutoModifyLevelWPF(List<Level> aryLevels)
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}
