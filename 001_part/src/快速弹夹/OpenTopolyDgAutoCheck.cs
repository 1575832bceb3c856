using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;

namespace 快速弹夹
{
    /// <summary>
    /// 模型检查：显示所有图层，导出并删除开始、结尾标记
    /// </summary>
    public static class OpenTopolyDgAutoCheck
    {
        /// <summary>
        /// True while a check runs; only one check may run at a time.
        /// </summary>
        public static bool openOneJudge = false;

        /// <summary>
        /// Shows every category and every element that the active view hides.
        /// </summary>
        public static void SetAllLayerShow(Document doc)
        {
            View view = doc.ActiveView;
            List<Element> elems = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToList();
            using (Transaction t = new Transaction(doc, "显示所有图层"))
            {
                t.Start();
                foreach (ElementId categoryId in elems.Where(e => e.Category != null).Select(e => e.Category.Id).Distinct())
                {
                    if (view.GetCategoryHidden(categoryId))
                    {
                        view.SetCategoryHidden(categoryId, false);
                    }
                }
                List<ElementId> hiddenIds = elems.Where(e => e.IsHidden(view)).Select(e => e.Id).ToList();
                if (hiddenIds.Count > 0)
                {
                    view.UnhideElements(hiddenIds);
                }
                t.Commit();
            }
        }

        /// <summary>
        /// Writes each start or end mark (a family instance of a "开始标记" or "结束标记"
        /// family) with its position and parameters as one line of a text file in the temp
        /// folder, deletes the marks, and opens the file in Notepad. openOneJudge is true
        /// meanwhile.
        /// </summary>
        public static void CreateTextLineFileMonitoring(Document doc)
        {
            openOneJudge = true;
            try
            {
                List<FamilyInstance> marks = new FilteredElementCollector(doc)
                    .OfClass(typeof(FamilyInstance))
                    .Cast<FamilyInstance>()
                    .Where(x => x.Symbol != null && x.Symbol.FamilyName != null &&
                        (x.Symbol.FamilyName.Contains("开始标记") || x.Symbol.FamilyName.Contains("结束标记")))
                    .ToList();

                List<string> lines = new List<string>();
                foreach (FamilyInstance mark in marks)
                {
                    XYZ point = (mark.Location as LocationPoint)?.Point;
                    List<string> values = new List<string>();
                    foreach (Parameter p in mark.Parameters)
                    {
                        values.Add(p.Definition.Name + "=" + (p.AsValueString() ?? p.AsString()));
                    }
                    lines.Add(mark.Symbol.FamilyName + "\t" + mark.Id + "\t" + point + "\t" + string.Join("\t", values));
                }
                string fileName = ACTIVATE.getTempfoler() + doc.Title + "_标记.txt";
                File.WriteAllLines(fileName, lines, Encoding.UTF8);

                using (Transaction t = new Transaction(doc, "删除开始结尾标记"))
                {
                    t.Start();
                    doc.Delete(marks.Select(x => x.Id).ToList());
                    t.Commit();
                }

                Process.Start("notepad.exe", "\"" + fileName + "\"");
            }
            finally
            {
                openOneJudge = false;
            }
        }
    }
}
