using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Xunit;

namespace 快速弹夹.Tests
{
    /// <summary>The code that CreateDimForMep and LinkMepCurve rest on.</summary>
    public class MepCommandTests
    {
        /// <summary>
        /// System, pipe type and level are left as InvalidElementId; only the two end points
        /// matter.
        /// </summary>
        private static Pipe NewPipe(Document doc, XYZ a, XYZ b) =>
            Pipe.Create(doc, ElementId.InvalidElementId, ElementId.InvalidElementId, ElementId.InvalidElementId, a, b);

        [Fact]
        public void LicenceChecksRefuseWithTheLicenceOfWebAPI()
        {
            // WebAPI's licence ran out on 2025/7/15.
            Assert.False(avoidWrongOperation.ReturnExec("Plant"));
        }

        [Fact]
        public void CreateTeeJoinsThreeCurvesWithOneTee()
        {
            var doc = new Document("t");
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                Pipe main1 = NewPipe(doc, new XYZ(0, 0, 0), new XYZ(10, 0, 0));
                Pipe main2 = NewPipe(doc, new XYZ(12, 0, 0), new XYZ(20, 0, 0));
                // The branch ends at x = 11, inside the 2 ft gap between the mains (10 to 12), and
                // runs perpendicular to them.
                Pipe branch = NewPipe(doc, new XYZ(11, 6, 0), new XYZ(11, 1, 0));
                // The branch comes first: sorting puts the parallel pair first.
                new LinkMepCurve().createTee(doc, branch, main1, main2);
                t.Commit();

                // Single fails the test unless exactly one tee was made.
                FamilyInstance tee = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
                var joined = tee.MEPModel.ConnectorManager.Connectors.Cast<Connector>()
                    .Select(c => c.AllRefs.Cast<Connector>().Single()).ToList();
                // The tee's connectors join main1, main2 and the branch, in that order.
                Assert.Equal(new[] { main1.Id, main2.Id, branch.Id }, joined.Select(c => c.Owner.Id));
            }
        }

    }
}
