// Stand-in for Revit API (RevitAPI.dll), a host program that cannot run here: the geometry types,
// computed for real so that the add-in's own geometry runs under test. Lengths are in feet.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);
        public XYZ Add(XYZ o) => new XYZ(X + o.X, Y + o.Y, Z + o.Z);
        public XYZ Subtract(XYZ o) => new XYZ(X - o.X, Y - o.Y, Z - o.Z);
        public XYZ Multiply(double d) => new XYZ(X * d, Y * d, Z * d);
        public XYZ Divide(double d) => new XYZ(X / d, Y / d, Z / d);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);
        public double DotProduct(XYZ o) => X * o.X + Y * o.Y + Z * o.Z;
        public XYZ CrossProduct(XYZ o) => new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public XYZ Normalize() { double l = GetLength(); return l < 1e-12 ? Zero : Divide(l); }
        public double DistanceTo(XYZ o) => Subtract(o).GetLength();
        public bool IsAlmostEqualTo(XYZ o) => IsAlmostEqualTo(o, 1e-9);
        public bool IsAlmostEqualTo(XYZ o, double tolerance) => DistanceTo(o) <= tolerance;
        public bool IsZeroLength() => GetLength() < 1e-9;
        public static XYZ operator +(XYZ a, XYZ b) => a.Add(b);
        public static XYZ operator -(XYZ a, XYZ b) => a.Subtract(b);
        public static XYZ operator *(XYZ a, double d) => a.Multiply(d);
        public static XYZ operator *(double d, XYZ a) => a.Multiply(d);
        public static XYZ operator /(XYZ a, double d) => a.Divide(d);
        public override bool Equals(object obj) => obj is XYZ o && o.X == X && o.Y == Y && o.Z == Z;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => $"({X:0.###}, {Y:0.###}, {Z:0.###})";
    }

    public enum SetComparisonResult { Disjoint, Overlap, Equal }

    public class IntersectionResult
    {
        public XYZ XYZPoint { get; set; }
        public double Distance { get; set; }
    }

    public class IntersectionResultArray
    {
        private readonly List<IntersectionResult> items = new List<IntersectionResult>();
        public int Size => items.Count;
        public IntersectionResult get_Item(int index) => items[index];
        public void Append(IntersectionResult r) => items.Add(r);
    }

    public abstract class GeometryObject { }

    public abstract class Curve : GeometryObject
    {
        public bool IsBound { get; protected set; } = true;
        public abstract XYZ GetEndPoint(int index);
        public abstract double Length { get; }
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public abstract IntersectionResult Project(XYZ point);
        public double Distance(XYZ point) => Project(point).Distance;
        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray);
        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);
        public abstract Curve CreateTransformed(Transform transform);
        public abstract Curve Clone();
        public virtual IList<XYZ> Tessellate() => new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };
        public Reference Reference { get; set; }
        /// <summary>The element whose geometry holds the curve (set by that element).</summary>
        internal Element Owner { get; set; }
        public Reference GetEndPointReference(int index) => Owner == null ? null : new Reference(Owner) { GlobalPoint = GetEndPoint(index) };
    }

    /// <summary>A straight line; unbound lines run 1e6 feet each way for the computations here.</summary>
    public class Line : Curve
    {
        private readonly XYZ p0, p1;
        private Line(XYZ start, XYZ end, bool bound) { p0 = start; p1 = end; IsBound = bound; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            // Only a near-zero length is refused in this stub, while Revit refuses any line
            // shorter than its short-curve tolerance, which is far larger than 1e-9 feet.
            if (endpoint1.DistanceTo(endpoint2) < 1e-9)
                throw new Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            XYZ d = direction.Normalize();
            return new Line(origin - 1e6 * d, origin + 1e6 * d, false);
        }

        public XYZ Direction => (p1 - p0).Normalize();
        public override double Length => p0.DistanceTo(p1);
        public override XYZ GetEndPoint(int index) => index == 0 ? p0 : p1;
        public override Curve Clone() => new Line(p0, p1, IsBound);

        public override XYZ Evaluate(double parameter, bool normalized)
        {
            double t = normalized ? parameter : parameter / Length;
            return p0 + (p1 - p0) * t;
        }

        public override IntersectionResult Project(XYZ point)
        {
            double t = (point - p0).DotProduct(Direction);
            if (IsBound) t = Math.Max(0, Math.Min(Length, t));
            XYZ onLine = p0 + Direction * t;
            return new IntersectionResult { XYZPoint = onLine, Distance = onLine.DistanceTo(point) };
        }

        /// <summary>
        /// Lines that cross give Overlap and the crossing point; collinear lines that share a
        /// stretch give Overlap and the two ends of that stretch; otherwise Disjoint.
        /// </summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = new IntersectionResultArray();
            Line other = curve as Line;
            // Any curve other than a Line gives Disjoint in this stub, unlike Revit, which also
            // intersects lines with arcs and other curves.
            if (other == null) return SetComparisonResult.Disjoint;
            const double tol = 1e-6;
            XYZ d1 = Direction, d2 = other.Direction, w = other.p0 - p0;
            XYZ n = d1.CrossProduct(d2);
            if (n.GetLength() < 1e-9)
            {
                if (w.CrossProduct(d1).GetLength() > tol) return SetComparisonResult.Disjoint;
                double a0 = (other.p0 - p0).DotProduct(d1), a1 = (other.p1 - p0).DotProduct(d1);
                double lo = Math.Max(0, Math.Min(a0, a1)), hi = Math.Min(Length, Math.Max(a0, a1));
                if (lo > hi + tol) return SetComparisonResult.Disjoint;
                if (Math.Abs(lo) < tol && Math.Abs(hi - Length) < tol && Math.Abs(Length - other.Length) < tol)
                    return SetComparisonResult.Equal;
                resultArray.Append(new IntersectionResult { XYZPoint = p0 + d1 * lo });
                if (hi - lo > tol) resultArray.Append(new IntersectionResult { XYZPoint = p0 + d1 * hi });
                return SetComparisonResult.Overlap;
            }
            if (Math.Abs(w.DotProduct(n)) / n.GetLength() > tol) return SetComparisonResult.Disjoint;
            double t = w.CrossProduct(d2).DotProduct(n) / n.DotProduct(n);
            double s = w.CrossProduct(d1).DotProduct(n) / n.DotProduct(n);
            if (t < -tol || t > Length + tol || s < -tol || s > other.Length + tol) return SetComparisonResult.Disjoint;
            resultArray.Append(new IntersectionResult { XYZPoint = p0 + d1 * t });
            return SetComparisonResult.Overlap;
        }

        public override Curve CreateTransformed(Transform transform) =>
            new Line(transform.OfPoint(p0), transform.OfPoint(p1), IsBound);
    }

    public class Transform
    {
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;
        public static Transform Identity => new Transform();
        public static Transform CreateTranslation(XYZ v) => new Transform { Origin = v };
        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;
    }
}
