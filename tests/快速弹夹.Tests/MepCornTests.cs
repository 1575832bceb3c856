using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Xunit;
using 快速弹夹MEP;

namespace 快速弹夹.Tests
{
    /// <summary>
    /// LinkMepCurve's elbow. MepCurveCorn_Single.getStart cannot run here: it reads
    /// ModelessForm_Main, whose ModelessFormRef is a WPF window.
    /// </summary>
    public class MepCornTests
    {
        private static Pipe NewPipe(Document doc, XYZ a, XYZ b) =>
            Pipe.Create(doc, ElementId.InvalidElementId, new ElementId(7), ElementId.InvalidElementId, a, b);

        [Fact]
        public void LinkMepCurveCreateFitJoinsTwoPipesWithAnElbowAtTheirCorner()
        {
            var doc = new Document("t");
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                Pipe p1 = NewPipe(doc, new XYZ(0, 0, 0), new XYZ(9, 0, 0));
                Pipe p2 = NewPipe(doc, new XYZ(10, 1, 0), new XYZ(10, 8, 0));
                new LinkMepCurve().createFit(doc, p1, p2);
                t.Commit();

                Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)));
                Assert.True(p1.ConnectorManager.Lookup(1).IsConnected);
                Assert.True(p2.ConnectorManager.Lookup(0).IsConnected);
            }
        }
    }
}
