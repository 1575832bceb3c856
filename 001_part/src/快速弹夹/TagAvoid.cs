/*
 * Spreads out overlapping tags in the active view. The user picks tags and then enters a gap, a
 * step in millimetres and a set of directions. Up to 100 rounds follow, each with two steps.
 * GetClashCount first finds every pair of tags whose view bounding boxes come within the gap on
 * both the view's right and up axes, and returns the later tag of each pair through ids.
 * RandomMove then shifts each of those tags one step in a randomly chosen direction. Each round is
 * its own transaction, and the group merges them into one undo step.
 */
using System;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;






namespace 快速弹夹
{
    // 标记规避碰撞 
    [Transaction(TransactionMode.Manual)]
    class TagAvoid : IExternalCommand
    {
        /// <summary>
        /// As an explicit interface implementation, Execute is reachable only through
        /// IExternalCommand, which is how Revit calls it.
        /// </summary>
        Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            View view = doc.ActiveView;
            IList<IndependentTag> tags;
            try
            {
                // The filter lets only IndependentTag elements be picked, so the as cast yields a
                // tag for each reference.
                tags = uidoc.Selection.PickObjects(ObjectType.Element, new TagSelectionFilter(), "请选择需要避让的标记")
                    .Select(r => doc.GetElement(r) as IndependentTag).ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }

            快速弹夹MEP.TagAvoidWPF tagAvoidWindow = new 快速弹夹MEP.TagAvoidWPF();
            var handle = new System.Windows.Interop.WindowInteropHelper(tagAvoidWindow);
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            tagAvoidWindow.ShowDialog();
            if (tagAvoidWindow.IsClose)
            {
                return Result.Cancelled;
            }
            double gap, minStep;
            // The gap may be zero or negative, but the step must be positive; otherwise the
            // command fails without moving anything.
            if (!double.TryParse(tagAvoidWindow.tb_extend.Text, out gap) || !double.TryParse(tagAvoidWindow.tb_MinStep.Text, out minStep) || minStep <= 0)
            {
                TaskDialog.Show("提示", "请输入延伸距离和最小步长（毫米）");
                return Result.Failed;
            }
            // 界面的方向是视图的右、上方向，毫米换算为英尺
            List<XYZ> dirs = tagAvoidWindow.xyz.Select(d => view.RightDirection * d.X + view.UpDirection * d.Y).ToList();
            List<ElementId> ids = new List<ElementId>();
            using (TransactionGroup group = new TransactionGroup(doc, "标记避让"))
            {
                group.Start();
                // 最多移动100轮，找不到空位时也会停下
                for (int times = 0; times < 100 && GetClashCount(tags, view, gap / 304.8, ref ids) > 0; times++)
                {
                    using (Transaction t = new Transaction(doc, "移动标记"))
                    {
                        t.Start();
                        RandomMove(doc, ids, dirs, minStep / 304.8);
                        t.Commit();
                    }
                }
                // Assimilate turns all the rounds into a single undo entry named after the group.
                group.Assimilate();
            }
            return Result.Succeeded;
        }
        /// <summary>
        /// Moves each tag by one step in one of the chosen directions, picked at random.
        /// </summary>
        private void RandomMove(Document doc, List<ElementId> ids, List<XYZ> _xyz, double _mudulus)
        {
            // Each tag draws its direction on its own, so two tags in one round can move different
            // ways.
            Random random = new Random();
            foreach (ElementId id in ids)
            {
                IndependentTag tag = doc.GetElement(id) as IndependentTag;
                // The offset is the chosen direction times the step, so a direction longer than 1
                // moves the tag further. For example, a 200 mm step along right moves the tag
                // about 0.656 ft to the right.
                tag.TagHeadPosition = tag.TagHeadPosition + _xyz[random.Next(_xyz.Count)] * _mudulus;
            }
        }

        //检查碰撞
        private int GetClashCount(IList<IndependentTag> tags, View view, double gap, ref List<ElementId> _ids)
        {
            // _ids is passed by ref, so the method can replace the caller's list and not only add
            // to it. Count starts at zero.
            int count = 0;
            // The list is rebuilt on every call, so only tags that clash at their current
            // positions are moved.
            _ids = new List<ElementId>();
            // 两个标记在视图的右、上两个方向上都相距不到 gap 即为碰撞，只移动后一个
            bool near(BoundingBoxXYZ a, BoundingBoxXYZ b, XYZ dir) =>
                Math.Min(a.Min.DotProduct(dir), a.Max.DotProduct(dir)) < Math.Max(b.Min.DotProduct(dir), b.Max.DotProduct(dir)) + gap
                && Math.Min(b.Min.DotProduct(dir), b.Max.DotProduct(dir)) < Math.Max(a.Min.DotProduct(dir), a.Max.DotProduct(dir)) + gap;
            for (int i = 0; i < tags.Count; i++)
            {
                // Each pair is checked once, with i below j, so n tags give at most n(n-1)/2
                // clashes.
                for (int j = i + 1; j < tags.Count; j++)
                {
                    BoundingBoxXYZ a = tags[i].get_BoundingBox(view), b = tags[j].get_BoundingBox(view);
                    // A tag that has no bounding box in this view never counts as clashing.
                    if (a == null || b == null || !near(a, b, view.RightDirection) || !near(a, b, view.UpDirection))
                        continue;
                    count++;
                    // Only the later tag of a pair moves, and it is listed once even if it clashes
                    // with several others.
                    if (!_ids.Contains(tags[j].Id))
                        _ids.Add(tags[j].Id);
                }
            }
            return count;
        }
        //标记选择器
        class TagSelectionFilter : ISelectionFilter
        {

            public bool AllowElement(Element elem)
            {

                // Only tags pass, so the pick rejects every other element.
                return elem is IndependentTag;
            }
            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }
    }
}
