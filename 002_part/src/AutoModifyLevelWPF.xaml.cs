using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;




using System.Collections.Generic;

using System.Windows;

using Autodesk.Revit.DB;

using Autodesk.Revit.UI;

using Autodesk.Revit.Attributes;

namespace 快速弹夹
{
    /// <summary>
    /// AutoModifyLevelWPF.xaml 的交互逻辑
    /// </summary>
    public partial class AutoModifyLevelWPF : Window
    {
        #region 属性
        /// <summary>
        /// Index into the list passed to the constructor; -1 if confirmed with nothing selected.
        /// </summary>
        public int selectIndex = 0;
        public bool isContinue = false;


        #endregion
        public AutoModifyLevelWPF(System.Collections.Generic.List<Autodesk.Revit.DB.Level> aryLevels)
        {

            InitializeComponent();

            // Items are added in list order, so the combo index maps back to the same position in
            // the caller's list.
            foreach (Level lvl in aryLevels)
            {
                aryFloors.Items.Add(lvl.Name);
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Read before closing so the caller gets the choice after the window goes away.
            selectIndex = aryFloors.SelectedIndex;

            isContinue = true;

            this.Close();

        }
    }
}
