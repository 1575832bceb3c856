// Stand-in for Revit API (RevitAPI.dll), a host program that cannot run here: MEP curves,
// fittings and their connectors, with connections kept for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum Domain { DomainHvac, DomainPiping }
    public enum ConnectorType { End = 1, Curve = 2 }
    public enum ConnectorProfileType { Round }

    public class Connector
    {
        private readonly List<Connector> refs = new List<Connector>();
        private XYZ origin;
        private readonly int endIndex = -1;

        /// <summary>A connector of a fitting, at a fixed point.</summary>
        public Connector(Element owner, int id, XYZ origin, Domain domain)
        {
            Owner = owner; Id = id; this.origin = origin; Domain = domain;
        }

        /// <summary>A connector at one end (0 or 1) of an MEP curve; it follows the curve.</summary>
        internal Connector(MEPCurve owner, int end, Domain domain)
        {
            Owner = owner; Id = end; endIndex = end; Domain = domain;
        }

        public Element Owner { get; }
        public int Id { get; }
        public Domain Domain { get; }
        public ConnectorType ConnectorType { get; set; } = ConnectorType.End;
        public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Round;
        public double Radius { get; set; }
        public double Height { get; set; }

        public XYZ Origin
        {
            get => endIndex >= 0 ? ((LocationCurve)Owner.Location).Curve.GetEndPoint(endIndex) : origin;
            // On a curve's end connector the value set is ignored in this stub, since the getter
            // reads the curve end; in Revit, setting Origin moves that end of the curve.
            set => origin = value;
        }

        public Transform CoordinateSystem
        {
            get
            {
                // A fitting's connector always faces straight up in this stub, unlike Revit, where
                // BasisZ points out of the fitting along the connector's direction.
                XYZ z = XYZ.BasisZ;
                if (endIndex >= 0)
                {
                    Curve c = ((LocationCurve)Owner.Location).Curve;
                    z = (c.GetEndPoint(endIndex) - c.GetEndPoint(1 - endIndex)).Normalize();
                }
                return new Transform { Origin = Origin, BasisZ = z };
            }
        }

        public bool IsConnected => refs.Count > 0;
        public ConnectorSet AllRefs => new ConnectorSet(refs);
        public bool IsConnectedTo(Connector other) => refs.Contains(other);

        public void ConnectTo(Connector other)
        {
            Owner.Document?.EnsureModifiable();
            if (other == this || refs.Contains(other)) return;
            refs.Add(other);
            other.refs.Add(this);
        }

        public void DisconnectFrom(Connector other)
        {
            Owner.Document?.EnsureModifiable();
            refs.Remove(other);
            other.refs.Remove(this);
        }
    }

    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> items;
        internal ConnectorSet(IEnumerable<Connector> connectors) { items = connectors.ToList(); }
        public int Size => items.Count;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public ConnectorSetIterator ForwardIterator() => new ConnectorSetIterator(items);
    }

    public class ConnectorSetIterator : IEnumerator
    {
        private readonly IEnumerator inner;
        internal ConnectorSetIterator(List<Connector> items) { inner = items.ToList().GetEnumerator(); }
        public object Current => inner.Current;
        public bool MoveNext() => inner.MoveNext();
        public void Reset() => inner.Reset();
    }

    public class ConnectorManager
    {
        internal readonly List<Connector> List = new List<Connector>();
        public ConnectorSet Connectors => new ConnectorSet(List);
        public ConnectorSet UnusedConnectors => new ConnectorSet(List.Where(c => !c.IsConnected));
        public Connector Lookup(int index) => List.FirstOrDefault(c => c.Id == index);
    }

    public class MEPCurve : Element
    {
        private ConnectorManager manager;
        protected virtual Domain Domain => Domain.DomainPiping;

        public ConnectorManager ConnectorManager
        {
            get
            {
                if (manager == null)
                {
                    manager = new ConnectorManager();
                    manager.List.Add(new Connector(this, 0, Domain));
                    manager.List.Add(new Connector(this, 1, Domain));
                }
                return manager;
            }
        }

        internal void ResetConnectors() => manager = null;

        /// <summary>The centre line, whose end references a dimension can take.</summary>
        public override GeometryElement get_Geometry(Options options)
        {
            var geometry = new GeometryElement();
            Curve centreLine = ((LocationCurve)Location).Curve.Clone();
            centreLine.Owner = this;
            geometry.Objects.Add(centreLine);
            return geometry;
        }
        public MEPSystem MEPSystem { get; set; }
        public double Diameter { get; set; } = 100 / 304.8;
        public double Width { get; set; }
        public double Height { get; set; }

        protected static T Place<T>(T curve, Document document, ElementId typeId, ElementId levelId, XYZ start, XYZ end) where T : MEPCurve
        {
            curve.TypeId = typeId;
            curve.LevelId = levelId;
            curve.Location = new LocationCurve(Line.CreateBound(start, end));
            document.AddElement(curve);
            return curve;
        }
    }

    public class MEPSystem : Element { }

    public class MEPModel
    {
        public ConnectorManager ConnectorManager { get; internal set; }
    }

    public class FamilySymbol : ElementType
    {
        public Family Family { get; set; }
    }

    public class Family : Element
    {
        public bool IsEditable { get; set; } = true;
        public bool IsInPlace { get; set; }
        public Category FamilyCategory { get; set; }
        /// <summary>
        /// Always empty in this stub, unlike Revit, which gives the ids of the family's types.
        /// </summary>
        public ISet<ElementId> GetFamilySymbolIds() => new HashSet<ElementId>();
    }

    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; set; } = new FamilySymbol();
        public MEPModel MEPModel { get; set; }
        public XYZ HandOrientation { get; set; } = XYZ.BasisX;
        public Element SuperComponent { get; set; }
    }

    /// <summary>What the stand-in needs to find the connectors of any element.</summary>
    internal static class MEPElements
    {
        internal static ConnectorManager ManagerOf(Element e) =>
            e is MEPCurve c ? c.ConnectorManager : (e as FamilyInstance)?.MEPModel?.ConnectorManager;

        internal static IEnumerable<Connector> ConnectorsOf(Element e) =>
            ManagerOf(e)?.List.ToList() ?? new List<Connector>();

        internal static void ResetConnectors(Element copy)
        {
            if (copy is MEPCurve c) c.ResetConnectors();
            if (copy is FamilyInstance fi && fi.MEPModel != null) fi.MEPModel = null;
        }

        /// <summary>A fitting with one connector at each given one, connected to it.</summary>
        internal static FamilyInstance NewFitting(Document document, string name, XYZ location, params Connector[] connectors)
        {
            document.EnsureModifiable();
            bool duct = connectors[0].Domain == Domain.DomainHvac;
            var fitting = new FamilyInstance
            {
                Name = name,
                Category = duct ? new Category(BuiltInCategory.OST_DuctFitting, "风管管件") : new Category(BuiltInCategory.OST_PipeFitting, "管件"),
                Location = new LocationPoint(location),
            };
            fitting.Symbol = new FamilySymbol { Name = name, FamilyName = name };
            document.AddElement(fitting);
            var manager = new ConnectorManager();
            for (int i = 0; i < connectors.Length; i++)
            {
                var own = new Connector(fitting, i + 1, connectors[i].Origin, connectors[i].Domain);
                manager.List.Add(own);
                own.ConnectTo(connectors[i]);
            }
            fitting.MEPModel = new MEPModel { ConnectorManager = manager };
            return fitting;
        }

        /// <summary>
        /// Splits the curve at the point: the curve keeps its start, a copy takes the rest and the
        /// connections of the far end; the two pieces are connected at the point. Throws, as Revit
        /// does, where the point is not on the curve or is at one of its ends.
        /// </summary>
        internal static ElementId BreakCurve(Document document, ElementId id, XYZ point)
        {
            document.EnsureModifiable();
            var curve = (MEPCurve)document.GetElement(id);
            var location = (LocationCurve)curve.Location;
            XYZ start = location.Curve.GetEndPoint(0), end = location.Curve.GetEndPoint(1);
            if (location.Curve.Distance(point) > 1e-6)
                throw new Exceptions.ArgumentException("The point is not on the curve.");
            XYZ onCurve = location.Curve.Project(point).XYZPoint;
            if (onCurve.DistanceTo(start) < 1e-6 || onCurve.DistanceTo(end) < 1e-6)
                throw new Exceptions.ArgumentException("The point is at the end of the curve.");
            Connector farEnd = curve.ConnectorManager.Lookup(1);
            List<Connector> farRefs = farEnd.AllRefs.Cast<Connector>().ToList();
            foreach (Connector c in farRefs) farEnd.DisconnectFrom(c);

            var piece = (MEPCurve)curve.Clone();
            piece.ResetConnectors();
            piece.Location = new LocationCurve(Line.CreateBound(onCurve, end));
            document.AddElement(piece);
            location.Curve = Line.CreateBound(start, onCurve);
            foreach (Connector c in farRefs) piece.ConnectorManager.Lookup(1).ConnectTo(c);
            curve.ConnectorManager.Lookup(1).ConnectTo(piece.ConnectorManager.Lookup(0));
            return piece.Id;
        }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            // The system type is ignored in this stub, unlike Revit, which puts the new pipe in a
            // system of that type.
            var pipe = new Pipe { Category = new Category(BuiltInCategory.OST_PipeCurves, "管道"), Name = "管道" };
            return Place(pipe, document, pipeTypeId, levelId, startPoint, endPoint);
        }
    }

    public static class PlumbingUtils
    {
        public static ElementId BreakCurve(Document document, ElementId pipeId, XYZ ptBreak) => MEPElements.BreakCurve(document, pipeId, ptBreak);
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve
    {
        protected override Domain Domain => Domain.DomainHvac;

        public static Duct Create(Document document, ElementId systemTypeId, ElementId ductTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            var duct = new Duct { Category = new Category(BuiltInCategory.OST_DuctCurves, "风管"), Name = "风管" };
            return Place(duct, document, ductTypeId, levelId, startPoint, endPoint);
        }
    }

    public static class MechanicalUtils
    {
        public static ElementId BreakCurve(Document document, ElementId ductId, XYZ ptBreak) => MEPElements.BreakCurve(document, ductId, ptBreak);
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    public class Conduit : MEPCurve { }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class FamilyItemFactory : Document
    {
        internal FamilyItemFactory(DB.Document document) : base(document) { }
    }

    public class Document
    {
        private readonly DB.Document document;
        internal Document(DB.Document document) { this.document = document; }

        /// <summary>An elbow where the two curves' lines meet, connected to both connectors; throws where they do not, as Revit does.</summary>
        public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2)
        {
            // The curves keep their ends in this stub, unlike Revit, which trims or extends both
            // curves to meet the elbow.
            XYZ at = MeetingPoint(connector1, connector2) ?? throw new Exceptions.InvalidOperationException("failed to insert elbow.");
            return MEPElements.NewFitting(document, "弯头", at, connector1, connector2);
        }

        /// <summary>A tee where the branch meets the main, connected to the three connectors; throws where they do not, as Revit does.</summary>
        public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3)
        {
            XYZ at = MeetingPoint(connector1, connector3) ?? throw new Exceptions.InvalidOperationException("failed to insert tee.");
            return MEPElements.NewFitting(document, "三通", at, connector1, connector2, connector3);
        }

        /// <summary>A union where the two connectors meet, connected to both instead of to each other.</summary>
        public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2)
        {
            if (connector1.IsConnectedTo(connector2)) connector1.DisconnectFrom(connector2);
            return MEPElements.NewFitting(document, "管接头", connector1.Origin, connector1, connector2);
        }

        /// <summary>A floor of the type on the level, with its offset from the level at 0.</summary>
        public Floor NewFloor(CurveArray profile, FloorType floorType, Level level, bool structural)
        {
            // The profile and the structural flag are ignored in this stub, unlike Revit, which
            // builds the floor from the profile.
            var floor = document.AddElement(new Floor { TypeId = floorType.Id, LevelId = level.Id, Name = floorType.Name });
            floor.AddParameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM.ToString(), StorageType.Double).Set(0.0);
            return floor;
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, DB.Structure.StructuralType structuralType)
        {
            var instance = new FamilyInstance { Symbol = symbol, Name = symbol.Name, Location = new LocationPoint(location) };
            return document.AddElement(instance);
        }

        public ModelText NewModelText(string text, ModelTextType modelTextType, SketchPlane sketchPlane, XYZ position, HorizontalAlign horizontalAlign, double depth) =>
            document.AddElement(new ModelText { Text = text, TypeId = modelTextType.Id, Location = new LocationPoint(position) });

        /// <summary>
        /// The line and references are ignored in this stub, unlike Revit, which measures between
        /// the references.
        /// </summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references) => document.AddElement(new Dimension());
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve) => document.AddElement(new DetailCurve { GeometryCurve = geometryCurve });

        private static XYZ MeetingPoint(Connector a, Connector b)
        {
            Line la = Line.CreateUnbound(a.Origin, a.CoordinateSystem.BasisZ);
            Line lb = Line.CreateUnbound(b.Origin, b.CoordinateSystem.BasisZ);
            return la.Intersect(lb, out IntersectionResultArray r) == SetComparisonResult.Overlap && r.Size == 1 ? r.get_Item(0).XYZPoint : null;
        }
    }
}
