using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Xunit;
using 快速弹夹MEP;

namespace 快速弹夹.Tests
{
    /// <summary>MepCurveCorn_Single.getStart, the elbow adjustment that the command and MepCornWpf run.</summary>
    public class MepCornTests
    {
        private static Pipe NewPipe(Document doc, XYZ a, XYZ b) =>
            Pipe.Create(doc, ElementId.InvalidElementId, new ElementId(7), ElementId.InvalidElementId, a, b);

        private static Element JoinedTo(FamilyInstance elbow, int id) =>
            elbow.MEPModel.ConnectorManager.Lookup(id).AllRefs.Cast<Connector>().Single().Owner;

        [Fact]
        public void GetStartJoinsThePipesOfAPairOfElbowsAsRevitBuildsThemAndGivesTheSecondTheAngle()
        {
            var doc = new Document("t");
            FamilyInstance e1, e2;
            using (var t = new Transaction(doc, "pipes"))
            {
                t.Start();
                // As Revit builds them: each elbow sits at its corner, the pipes end at its connectors.
                Pipe a = NewPipe(doc, new XYZ(0, 10, 0), new XYZ(0, 1, 0));
                Pipe m = NewPipe(doc, new XYZ(1, 0, 0), new XYZ(9, 0, 0));
                Pipe b = NewPipe(doc, new XYZ(10, 1, 0), new XYZ(10, 10, 0));
                e1 = doc.Create.NewElbowFitting(a.ConnectorManager.Lookup(1), m.ConnectorManager.Lookup(0));
                e2 = doc.Create.NewElbowFitting(m.ConnectorManager.Lookup(1), b.ConnectorManager.Lookup(0));
                e2.AddParameter("角度", StorageType.Double);
                t.Commit();
            }
            ModelessForm_Main.passList.Clear();
            ModelessForm_Main.passList.AddRange(new[] { e1.Id, e2.Id });

            new MepCurveCorn_Single().getStart(doc, new UIDocument(doc), 60, 0);

            // The first elbow's pipe keeps its far end and ends at the elbow's connector, joined.
            Curve a2 = ((LocationCurve)JoinedTo(e1, 1).Location).Curve;
            Assert.True(a2.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, 10, 0)));
            Assert.True(a2.GetEndPoint(1).IsAlmostEqualTo(e1.MEPModel.ConnectorManager.Lookup(1).Origin));
            // The second elbow's pipe ends joined to it, and the elbow takes the angle.
            Curve m2 = ((LocationCurve)JoinedTo(e2, 1).Location).Curve;
            Assert.True(m2.GetEndPoint(1).IsAlmostEqualTo(e2.MEPModel.ConnectorManager.Lookup(1).Origin));
            Assert.Equal(60 * Math.PI / 180, e2.LookupParameter("角度").AsDouble(), 9);
        }
    }
}
