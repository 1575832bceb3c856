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
        /// Index into the list passed to the constructor; -1 if confirmed with nothing selected.
        /// </summary>
        public int selectIndex;
        public bool isContinue;

        /// <summary>
        /// Shows the level names in aryFloors; the list itself is not stored.
        /// </summary>
        public AutoModifyLevelWPF(List<Level> aryLevels)
        {
            InitializeComponent();

            // Items are added in list order, so the combo index maps back to the same position in
            // the caller's list.
            foreach (Level lvl in aryLevels)
            {
                aryFloors.Items.Add(lvl.Name);
            }
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Read before closing so the caller gets the choice after the window goes away.
            selectIndex = aryFloors.SelectedIndex;
            isContinue = true;
            this.Close();
        }
    }
}
