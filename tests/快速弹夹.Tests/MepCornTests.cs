using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Xunit;
using 快速弹夹MEP;

namespace 快速弹夹.Tests
{
    /// <summary>MepCurveCorn_Single (the elbow adjustment that MepCornWpf runs) and LinkMepCurve's elbow.</summary>
    public class MepCornTests
    {
        private static Pipe NewPipe(Document doc, XYZ a, XYZ b) =>
            Pipe.Create(doc, ElementId.InvalidElementId, new ElementId(7), ElementId.InvalidElementId, a, b);

        /// <summary>
        /// Pipe a runs along X past the corner (0,0,0), pipe b along Y from (0,2,0); the elbow
        /// sits at the corner, joined to a's end (2,0,0) and b's start.
        /// </summary>
        private static (Pipe a, Pipe b, FamilyInstance elbow) ElbowBetweenTwoPipes(Document doc)
        {
            using (var t = new Transaction(doc, "pipes"))
            {
                t.Start();
                Pipe a = NewPipe(doc, new XYZ(-10, 0, 0), new XYZ(2, 0, 0));
                Pipe b = NewPipe(doc, new XYZ(0, 2, 0), new XYZ(0, 10, 0));
                FamilyInstance elbow = doc.Create.NewElbowFitting(a.ConnectorManager.Lookup(1), b.ConnectorManager.Lookup(0));
                t.Commit();
                return (a, b, elbow);
            }
        }

        private static void RunGetStart(Document doc, ElementId elbowId)
        {
            ModelessForm_Main.passList.Clear();
            ModelessForm_Main.passList.Add(elbowId);
            using (var tg = new TransactionGroup(doc, "调整单个弯头"))
            {
                tg.Start();
                new MepCurveCorn_Single().getStart(doc, new UIDocument(doc), 90, 0);
                tg.Assimilate();
            }
        }

        [Fact]
        public void GetStartCutsThePipeAtTheElbowAndJoinsItAgainFromNewP()
        {
            var doc = new Document("t");
            var (a, b, elbow) = ElbowBetweenTwoPipes(doc);

            RunGetStart(doc, elbow.Id);

            // The piece from the corner to the elbow is gone; a now runs from one unit on the
            // corner side of its cut middle (-4,0,0) to the elbow's connector, and is joined to it.
            Assert.Equal(new[] { a.Id, b.Id, elbow.Id }, new FilteredElementCollector(doc).ToElementIds());
            Curve curve = ((LocationCurve)a.Location).Curve;
            Assert.True(curve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(-4, 0, 0)));
            Assert.True(curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(2, 0, 0)));
            Connector elbowConn = elbow.MEPModel.ConnectorManager.Lookup(1);
            Assert.Same(a, elbowConn.AllRefs.Cast<Connector>().Single().Owner);
            Assert.False(doc.IsModifiable);
        }

        [Fact]
        public void GetStartGivesACutPipeWithoutAValidTypeTheTypeOfItsTypeParameter()
        {
            var doc = new Document("t");
            var (a, _, elbow) = ElbowBetweenTwoPipes(doc);
            using (var t = new Transaction(doc, "type"))
            {
                t.Start();
                doc.ChangeTypeId(a.Id, ElementId.InvalidElementId);
                a.AddParameter(BuiltInParameter.ELEM_TYPE_PARAM.ToString(), StorageType.ElementId).Set(new ElementId(8));
                t.Commit();
            }

            RunGetStart(doc, elbow.Id);

            Assert.Equal(new ElementId(8), a.GetTypeId());
        }

        [Fact]
        public void ExecuteReportsFailureForAnElbowWithNothingAttached()
        {
            var doc = new Document("t");
            var (a, b, elbow) = ElbowBetweenTwoPipes(doc);
            using (var t = new Transaction(doc, "delete"))
            {
                t.Start();
                doc.Delete(a.Id);
                doc.Delete(b.Id);
                t.Commit();
            }
            ModelessForm_Main.passList.Clear();
            ModelessForm_Main.passList.Add(elbow.Id);
            var data = new ExternalCommandData { Application = new UIApplication(new UIDocument(doc)) };
            string message = "";

            Result result = ((IExternalCommand)new MepCurveCorn_Single()).Execute(data, ref message, new ElementSet());

            Assert.Equal(Result.Cancelled, result);
            Assert.Contains(TaskDialog.Shown, s => s.Contains("弯头连接件") && s.Contains("失败"));
            Assert.False(doc.IsModifiable);
        }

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

                FamilyInstance elbow = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
                Assert.True(((LocationPoint)elbow.Location).Point.IsAlmostEqualTo(new XYZ(10, 0, 0)));
                Assert.True(p1.ConnectorManager.Lookup(1).IsConnected);
                Assert.True(p2.ConnectorManager.Lookup(0).IsConnected);
            }
        }
    }
}
