using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹
{
    /// <summary>
    /// Interaction logic for AutoShowElementsByLevelWPF.xaml
    /// </summary>
    public partial class AutoShowElementsByLevelWPF : System.Windows.Window
    {
        /// <summary>
        /// ExternalEvent is the route by which a modeless window asks Revit to run model work on
        /// its API thread.
        /// </summary>
        private ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;
        private List<Level> _aryLevels;
        private IList<ElementId> _elementIds;
        /// <summary>
        /// Ids of the level to read from and the level to apply to.
        /// </summary>
        private ElementId _baseLevelID;
        private ElementId _targetLevelId;

        public AutoShowElementsByLevelWPF(Document doc)
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void AutoShowElementsByLevelWPF_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Intended to be raised through the external event, since it takes a UIApplication.
        /// </summary>
        private void RefreshView(UIApplication app)
        {
        }
    }
}
