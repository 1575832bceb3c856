using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;

namespace 快速弹夹MEP
{
    /// <summary>
    /// PlaceInstanceAndNumber.xaml 的交互逻辑
    /// </summary>
    public partial class PlaceInstanceAndNumber : Window
    {
        #region
        /// <summary>
        /// The document is kept so the family and type combo boxes can be filled from it.
        /// </summary>
        private Autodesk.Revit.DB.Document m_doc;
        public PlaceInstanceAndNumber(Autodesk.Revit.DB.Document doc)
        {
            InitializeComponent();
            m_doc = doc;
            FamilyList.ItemsSource = new Autodesk.Revit.DB.FilteredElementCollector(doc).OfClass(typeof(Autodesk.Revit.DB.Family)).ToElements();
            FamilyList.DisplayMemberPath = "Name";
        }
        Autodesk.Revit.DB.Family family;
        /// <summary>
        /// The type to place, read by the command after the dialog closes.
        /// </summary>
        public Autodesk.Revit.DB.FamilySymbol familySymbol;
        /// <summary>
        /// These are the type names for the family currently selected, rebuilt when the family
        /// selection changes, and parameter names, which nothing fills.
        /// </summary>
        List<string> fsList;
        List<string> paramList;
        private void FamilyList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            family = FamilyList.SelectedItem as Autodesk.Revit.DB.Family;
            fsList = family.GetFamilySymbolIds().Select(id => m_doc.GetElement(id).Name).ToList();
            FamilySymbolList.ItemsSource = fsList;
            FamilySymbolList.SelectedIndex = 0;
        }
        
        


        #endregion

        /// <summary>
        /// These public mode flags are read by the caller after the dialog closes. The radio
        /// buttons share the group "mode", so only one of them is checked at a time.
        /// </summary>
        public bool OnlyNo;
        public bool PlaceAndNo;
        #region
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            OnlyNo = rb_justNo.IsChecked == true;
            PlaceAndNo = rb_placeAndNo.IsChecked == true;
        }
        #endregion
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            NoCount = Three.IsChecked == true ? 3 : Two.IsChecked == true ? 2 : 1;
            if (family != null)
            {
                familySymbol = family.GetFamilySymbolIds().Select(id => m_doc.GetElement(id)).OfType<Autodesk.Revit.DB.FamilySymbol>()
                    .FirstOrDefault(x => x.Name == FamilySymbolList.SelectedItem as string);
            }
            if (PlaceAndNo && familySymbol == null)
            {
                MessageBox.Show(this, "请选择要放置的族类型");
                return;
            }
            DialogResult = true;
        }

        /// <summary>
        /// The number of digits chosen (1, 01, 001), read by the command after the dialog closes.
        /// </summary>
        public int NoCount;
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // 开始：与确定相同，确认设置后开始编号
            Button_Click(sender, e);
        }
        private void rect_Checked(object sender, RoutedEventArgs e)
        {
            // 框选只用于给已有实例编号
            rb_justNo.IsChecked = true;
            rb_placeAndNo.IsEnabled = false;
        }

        private void rect_Unchecked(object sender, RoutedEventArgs e)
        {
            rb_placeAndNo.IsEnabled = true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }
    }
}
