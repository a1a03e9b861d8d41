// Stand-in for the CAD host's plug-in API (Calveren.Plugin), not the CAD itself: it keeps the drawn
// objects in memory, each with its points, extended data and colour, so that a caller can read them back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calveren.Plugin
{
    public struct Point
    {
        public double X, Y, Z;

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    public class CadObject
    {
        public List<Point> Points;
        public Dictionary<string, string> XData = new Dictionary<string, string>();
        public byte[] Color;
    }

    public static class CCreateObject
    {
        public static readonly SortedDictionary<ulong, CadObject> Objects = new SortedDictionary<ulong, CadObject>();
        private static ulong lastId;

        private static ulong Add(List<Point> points)
        {
            Objects[++lastId] = new CadObject { Points = points };
            return lastId;
        }

        public static unsafe ulong CreatePline(ref Point first, int count, bool closed)
        {
            var points = new List<Point>();
            fixed (Point* p = &first)
                for (int i = 0; i < count; i++) points.Add(p[i]);
            return Add(points);
        }

        // A loft holds the points of its outlines, in order.
        public static unsafe ulong LoftSolid(ref ulong firstId, int count)
        {
            var points = new List<Point>();
            fixed (ulong* ids = &firstId)
                for (int i = 0; i < count; i++) points.AddRange(Objects[ids[i]].Points);
            return Add(points);
        }

        public static void ObjectDelete(ulong id) => Objects.Remove(id);

        // Turns the object by angle radians about the Z axis through the origin.
        public static void ObjectTransform_Z(ulong id, double angle) =>
            Map(id, p => new Point(p.X * Math.Cos(angle) - p.Y * Math.Sin(angle), p.X * Math.Sin(angle) + p.Y * Math.Cos(angle), p.Z));

        public static void ObjectMove(ulong id, Point from, Point to) =>
            Map(id, p => new Point(p.X + to.X - from.X, p.Y + to.Y - from.Y, p.Z + to.Z - from.Z));

        private static void Map(ulong id, Func<Point, Point> move) => Objects[id].Points = Objects[id].Points.Select(move).ToList();
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value) => CCreateObject.Objects[id].XData[key] = value;

        public static void SetObjectColor(ulong id, byte r, byte g, byte b) => CCreateObject.Objects[id].Color = new[] { r, g, b };
    }
}
