using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Structure;




using 快速弹夹;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹
{
    // 自动生成楼板
    [Transaction(TransactionMode.Manual)]//Transaction标注不可少，否则不能改模型
    class AutoCreateFloorCmd : IExternalCommand
    {
        /// <summary>
        /// Revit API lengths are in internal feet, so offsets passed to CreateFloorOrSlab must be
        /// converted before use.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {

            return Result.Succeeded;
        }
        //生成floor
        private void CreateFloorOrSlab(Document doc, CurveArray item, FloorType floorType, Level level, bool isStructure, double dOffsetH)
        {
        }

        public static Solid MergeSolids(Solid solid1, Solid solid2)
        {
            return null;
        }
   
        /// <summary>
        /// This overload is for many solids. The two-solid form above handles a single pair.
        /// </summary>
        public static Solid MergeSolids(List<Solid> solids)
        {
            return null;
        }

 
        //获取可见构件的solid
        private Solid getStructureSolid(Document doc, View view)
        {

            return null;
        }
    }
}
