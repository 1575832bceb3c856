/*
 * Moves a set of elements onto another level while keeping their absolute height. It takes the
 * current selection, or asks for a pick when that is empty. A modal window then lists every level,
 * sorted by elevation, and the chosen index picks the target level. All changes happen in one
 * transaction, and elements that lack a usable level or offset parameter are skipped silently.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Interop;



/// <summary>
///前端控制输入值选取对应楼层
///选择出图标高
///选择重置标高
///选择重置至本楼层标高
/// </summary>
namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class AutoModifyLevel : IExternalCommand
    {
        /// <summary>
        /// Moves the selected elements (picked when nothing is selected) onto the level chosen in
        /// the window; each keeps its height, its offset taking up the difference of the levels.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;

            ICollection<ElementId> ids = uidoc.Selection.GetElementIds();
            try
            {
                if (ids.Count == 0)
                {
                    // Picking runs only when nothing was preselected; pressing Esc throws
                    // OperationCanceledException, which the catch turns into Cancelled.
                    ids = uidoc.Selection.PickObjects(ObjectType.Element, "请选择需要修改标高的构件").Select(r => r.ElementId).ToList();
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }

            // The window gets this same sorted list, so its selectIndex indexes straight back into
            // levels.
            List<Level> levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).ToList();
            AutoModifyLevelWPF levelWindow = new AutoModifyLevelWPF(levels);
            // Owning the dialog by Revit's main window keeps it in front of Revit.
            new WindowInteropHelper(levelWindow).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            levelWindow.ShowDialog();
            // Returning here comes before any transaction starts, so a closed window or no choice
            // leaves the model untouched.
            if (!levelWindow.isContinue || levelWindow.selectIndex < 0)
            {
                return Result.Cancelled;
            }
            Level level = levels[levelWindow.selectIndex];

            using (Transaction trans = new Transaction(doc, "修改标高"))
            {
                trans.Start();
                foreach (ElementId id in ids)
                {
                    Element elem = doc.GetElement(id);
                    //族实例、管线、墙的标高和偏移
                    Parameter levelParam = elem.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM)
                        ?? elem.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM)
                        ?? elem.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT);
                    Parameter offsetParam = elem.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM)
                        ?? elem.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM)
                        ?? elem.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET);
                    // An id that is not a Level resolves to null, and that element is skipped.
                    Level oldLevel = levelParam == null ? null : doc.GetElement(levelParam.AsElementId()) as Level;
                    if (oldLevel == null || offsetParam == null || levelParam.IsReadOnly)
                    {
                        continue;
                    }
                    //保持构件高度不变
                    double height = oldLevel.Elevation + offsetParam.AsDouble();
                    levelParam.Set(level.Id);
                    // Example: old level elevation 10, offset 2 gives height 12; a target level at
                    // 15 gets offset -3.
                    offsetParam.Set(height - level.Elevation);
                }
                // One commit covers every element, so the whole change undoes as a single step.
                trans.Commit();
            }
            return Result.Succeeded;
        }
    }
}
