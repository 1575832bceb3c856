using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Xunit;

namespace 快速弹夹.Tests
{
    /// <summary>The code that CreateDimForMep and LinkMepCurve rest on.</summary>
    public class MepCommandTests
    {
        private static Pipe NewPipe(Document doc, XYZ a, XYZ b) =>
            Pipe.Create(doc, ElementId.InvalidElementId, ElementId.InvalidElementId, ElementId.InvalidElementId, a, b);

        private static Curve Line(double x0, double y0, double z0, double x1, double y1, double z1) =>
            Autodesk.Revit.DB.Line.CreateBound(new XYZ(x0, y0, z0), new XYZ(x1, y1, z1));

        [Fact]
        public void LicenceChecksRefuseWithTheLicenceOfWebAPI()
        {
            // WebAPI's licence ran out on 2025/7/15.
            Assert.True(construction.closedTimeEdition());
            Assert.True(construction.closedDevelopEdition());
            Assert.False(avoidWrongOperation.ReturnExec("Plant"));
            Assert.False(avoidWrongOperation.freeGoOn);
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
                Pipe branch = NewPipe(doc, new XYZ(11, 6, 0), new XYZ(11, 1, 0));
                // The branch comes first: sorting puts the parallel pair first.
                new LinkMepCurve().createTee(doc, branch, main1, main2);
                t.Commit();

                FamilyInstance tee = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
                Assert.True(((LocationPoint)tee.Location).Point.IsAlmostEqualTo(new XYZ(11, 0, 0)));
                var joined = tee.MEPModel.ConnectorManager.Connectors.Cast<Connector>()
                    .Select(c => c.AllRefs.Cast<Connector>().Single()).ToList();
                Assert.Equal(new[] { main1.Id, main2.Id, branch.Id }, joined.Select(c => c.Owner.Id));
                Assert.Equal(new[] { 1, 0, 1 }, joined.Select(c => c.Id));
            }
        }

        [Fact]
        public void CreateTeeRefusesABranchThatDoesNotMeetTheMain()
        {
            var doc = new Document("t");
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                Pipe main1 = NewPipe(doc, new XYZ(0, 0, 0), new XYZ(10, 0, 0));
                Pipe main2 = NewPipe(doc, new XYZ(12, 0, 0), new XYZ(20, 0, 0));
                Pipe branch = NewPipe(doc, new XYZ(11, 6, 3), new XYZ(11, 1, 3));
                Assert.Throws<InvalidOperationException>(() => new LinkMepCurve().createTee(doc, main1, main2, branch));
                Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)));
            }
        }

        [Fact]
        public void HasInsertPoint2FindsTheCornerWhereTheSecondPipeStarts()
        {
            var link = new LinkMepCurve();
            XYZ point = null;
            Assert.True(link.hasInsertPoint2(Line(0, 0, 0, 10, 0, 0), Line(0, 0, 0, 0, 10, 0), ref point));
            Assert.True(point.IsAlmostEqualTo(XYZ.Zero));

            // A sloped first pipe: with flattenZ the point takes its middle height.
            Assert.True(link.hasInsertPoint2(Line(0, 0, 10, 10, 0, 12), Line(0, 0, 10, 0, 10, 10), ref point, true));
            Assert.True(point.IsAlmostEqualTo(new XYZ(0, 0, 11)));
        }

        [Fact]
        public void HasInsertPoint2ReportsNoneForParallelPipes()
        {
            XYZ point = null;
            Assert.False(new LinkMepCurve().hasInsertPoint2(Line(0, 0, 0, 10, 0, 0), Line(0, 3, 0, 10, 3, 0), ref point));
            Assert.Equal(XYZ.Zero, point);
        }
    }
}
