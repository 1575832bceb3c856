using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹
{
    /// <summary>
    /// 管线命令共用的几何与选择方法
    /// </summary>
    public static class fenroniaUsed
    {
        /// <summary>
        /// The element that a pick stands for: a nested family instance gives its topmost host
        /// instance, anything else itself.
        /// </summary>
        public static Element getSelectedElement(Element elem)
        {
            Element selected = elem;
            while (selected is FamilyInstance && (selected as FamilyInstance).SuperComponent != null)
            {
                selected = (selected as FamilyInstance).SuperComponent;
            }
            return selected;
        }

        /// <summary>
        /// 两点的中点
        /// </summary>
        public static XYZ getMid(XYZ p1, XYZ p2)
        {
            return (p1 + p2) / 2;
        }

        /// <summary>
        /// Projects the point at right angles onto the plane that holds the line through origin
        /// along dir and whose normal is the given normal made square to dir. For a level line
        /// and normal BasisZ this is the level plane through origin. When dir runs along the
        /// normal, the plane through origin with the given normal is used.
        /// </summary>
        public static XYZ ProjectOntoPlane(XYZ normal, XYZ point, XYZ origin, XYZ dir)
        {
            XYZ d = dir.Normalize();
            XYZ n = (normal - normal.DotProduct(d) * d).Normalize();
            if (n.IsZeroLength())
            {
                n = normal.Normalize();
            }
            return point - (point - origin).DotProduct(n) * n;
        }

        /// <summary>
        /// 管线的定位线
        /// </summary>
        public static Curve GetCurve(MEPCurve mep)
        {
            return (mep.Location as LocationCurve).Curve;
        }

        /// <summary>
        /// True where the view does not show the curve (no curve, its category is hidden in the
        /// view, or the curve itself is hidden there), so a pick of it is skipped.
        /// </summary>
        public static bool IsElementFilter(View3D view, MEPCurve mep)
        {
            if (mep == null)
            {
                return true;
            }
            if (mep.Category != null && view.GetCategoryHidden(mep.Category.Id))
            {
                return true;
            }
            return mep.IsHidden(view);
        }
    }

    /// <summary>
    /// 链接模型的载入
    /// </summary>
    public static class LinkHelper
    {
        /// <summary>
        /// True where the element's model is not loaded: a link instance whose link document is
        /// not loaded, or an element that is no longer in a loaded model.
        /// </summary>
        public static bool IsModelAbsent(this Element elem, Document doc)
        {
            RevitLinkInstance link = elem as RevitLinkInstance;
            if (link != null)
            {
                return link.GetLinkDocument() == null;
            }
            return !elem.IsValidObject || doc.GetElement(elem.Id) == null;
        }

        /// <summary>
        /// Loads every Revit link of the document that is not loaded (nested links are loaded
        /// with their parent). Must run outside a transaction.
        /// </summary>
        public static void LoadModels(Document doc)
        {
            foreach (RevitLinkType linkType in new FilteredElementCollector(doc).OfClass(typeof(RevitLinkType)).Cast<RevitLinkType>().ToList())
            {
                if (linkType.IsNestedLink || linkType.GetLinkedFileStatus() == LinkedFileStatus.Loaded)
                {
                    continue;
                }
                linkType.Load();
            }
        }
    }

    /// <summary>
    /// 选择过滤器，只能选择线管
    /// </summary>
    internal class MepCurveSelectFilter_quick : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is MEPCurve;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
