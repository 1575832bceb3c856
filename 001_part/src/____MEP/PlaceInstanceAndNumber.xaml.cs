using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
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
        }
        Autodesk.Revit.DB.Family family;
        Autodesk.Revit.DB.FamilySymbol familySymbol;
        /// <summary>
        /// These are the type names and parameter names for the family currently selected, rebuilt
        /// when the family selection changes.
        /// </summary>
        List<string> fsList;
        List<string> paramList;
        private void FamilyList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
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
        }
        #endregion
        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// This counter belongs to the window instance, while the command's counter is static.
        /// </summary>
        int NoCount;
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }
        private void rect_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void rect_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }
    }
}
