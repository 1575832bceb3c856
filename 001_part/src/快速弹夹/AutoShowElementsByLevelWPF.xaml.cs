/*
 * Lets the user pick levels from a list sorted by elevation, then sets the currently selected
 * Revit elements between the lowest and highest picked level. The constructor loads the levels and
 * creates an external event from a handler built around RevitHandlerExecuted. Button_Click stores
 * the two level ids in fields and raises the event. When Revit later runs RevitHandlerExecuted, it
 * reads those fields, changes the elements in one transaction and closes the window. The ids must
 * be set before Raise, and Cancel disposes the event so nothing is queued after it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹
{
    /// <summary>
    /// Interaction logic for AutoShowElementsByLevelWPF.xaml
    /// </summary>
    public partial class AutoShowElementsByLevelWPF : System.Windows.Window
    {
        private ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;
        private List<Level> _aryLevels;
        private IList<ElementId> _elementIds;
        /// <summary>
        /// Ids of the levels RevitHandlerExecuted sets as each element's base and top constraint.
        /// </summary>
        private ElementId _baseLevelID;
        private ElementId _targetLevelId;

        public AutoShowElementsByLevelWPF(Document doc)
        {
            InitializeComponent();
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            _aryLevels = new List<Autodesk.Revit.DB.Level>();

            // Levels come back ascending by elevation, so the list shows the lowest first; this
            // list replaces the empty one created just above.
            _aryLevels = new FilteredElementCollector(doc)
                        .OfCategory(BuiltInCategory.OST_Levels)
                        .WherePasses(new ElementClassFilter(typeof(Level)))
                        .ToElements()
                        .Cast<Level>().OrderBy(q => q.Elevation).ToList();

            myLV.ItemsSource = _aryLevels;

            // Model edits go through the ExternalEvent so they run when Revit calls the handler,
            // where a Transaction can be started.
            _executeEventHandler = new ExecuteEventHandler(RevitHandlerExecuted);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            if (button == null)
                return;

            // Cancel is recognised by the button's Tag; the event is disposed and nulled before
            // closing, so no edit can be raised afterwards.
            if (button.Tag.ToString() == "Cancel")
            {
                _externalEvent?.Dispose();
                _externalEvent = null;
                this.Close();
                return;
            }

            // 所选标高中最低的作底部标高，最高的作顶部标高
            List<Level> chosen = myLV.SelectedItems.Cast<Level>().OrderBy(q => q.Elevation).ToList();
            // With no level picked, nothing is raised and the window stays open.
            if (chosen.Count == 0)
                return;
            // Example: picking levels at elevations 20, 0 and 10 sorts them to 0, 10, 20, so the
            // base is the 0 level and the top is the 20 one; picking a single level makes both ids
            // the same.
            _baseLevelID = chosen.First().Id;
            _targetLevelId = chosen.Last().Id;
            _externalEvent.Raise();
        }

        private void AutoShowElementsByLevelWPF_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var textBox = sender as System.Windows.Controls.TextBox;
            if (textBox == null)
                return;

            string key = e.Key.ToString();

            string sRegex;

            // m_baseLevel allows an optional leading minus and every other box an optional leading
            // plus; both need digits with at most one fractional part, and the pattern is tested
            // against the pressed key's enum name.
            if (textBox.Name == "m_baseLevel")
                sRegex = "^-?\\d+(\\.\\d+|\\d*)$";
            else
            {
                sRegex = "^\\+?\\d+(\\.\\d+|\\d*)$";
            }

            if (Regex.IsMatch(key, sRegex))
                return;
            else
            {
                TaskDialog.Show("1", "输入值须为非负值");

                textBox.Text = "0";
            }
        }

        private void RefreshView(UIApplication app)
        {
        }

        //点击办模态事件
        private void RevitHandlerExecuted(UIApplication app)
        {
            Document doc = app.ActiveUIDocument.Document;
            // The selection is read when the handler runs, not when the button was clicked.
            _elementIds = app.ActiveUIDocument.Selection.GetElementIds().ToList();

            using (Transaction ts = new Transaction(doc, "Changing"))
            {
                ts.Start();

                foreach (var head in _elementIds)
                {
                    var elem = doc.GetElement(head);

                    // For family instances the base and top offsets are set to 0 before the level
                    // constraints are assigned.
                    if (elem is FamilyInstance)
                    {
                        // Each lookup tries one parameter name, then a second; if both are missing
                        // the result is null and is skipped, as in the else branch.
                        var parameter = elem.LookupParameter("底标高偏移")??elem.LookupParameter("底部偏移");

                        var param = elem.LookupParameter("顶标高偏移")??elem.LookupParameter("顶部偏移");

                        if (parameter != null)
                            parameter.Set(0);
                        if (param != null)
                            param.Set(0);

                        var levelParam = elem.LookupParameter("基于标高")??elem.LookupParameter("底部约束");

                        if (levelParam != null)
                            levelParam.Set(_baseLevelID);

                        levelParam = elem.LookupParameter("基于顶部标高")??elem.LookupParameter("顶部约束");

                        if (levelParam != null)
                            levelParam.Set(_targetLevelId);
                    }
                    else
                    {
                        //下部标高
                        var levelParam = elem.LookupParameter("基础参照标高") ?? elem.LookupParameter("基于标高") ?? elem.LookupParameter("下部结构");

                        if (levelParam != null)
                            levelParam.Set(_baseLevelID);

                        //顶部标高

                        levelParam = elem.LookupParameter("标高") ?? elem.LookupParameter("顶部约束");

                        if (levelParam != null)
                            levelParam.Set(_targetLevelId);
                    }
                }

                ts.Commit();
            }

            this.Close();
        }
    }
}
