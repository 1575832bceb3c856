/*
 * Holds one version number, set by the static constructor before first use.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;

namespace 快速弹夹
{
    
    //检测新旧版本
    class Commond
    {
        public static int versionNo;
        static Commond()
        {
            versionNo = 20260606;
        }
    }

}
