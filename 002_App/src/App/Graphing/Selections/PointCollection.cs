/*
 * Keeps a list of distinct Points that can be filled from an array or from every integer point in
 * a rectangle between two corners. AddPoint is the single entry for every insertion and skips
 * duplicates, so the list never holds the same point twice. A stored bounds rectangle and a dirty
 * flag go with the list. The constructors set the bounds, while GetBoundingRectangle recomputes
 * the extent from the current points on each call. Static helpers reorder corner pairs so callers
 * get a known min/max layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
namespace App.Graphing.Selections {
public partial class PointCollection : System.Collections.Generic.IEnumerable<System.Drawing.Point>, System.Collections.IEnumerable {
    private readonly System.Collections.Generic.List<System.Drawing.Point> points;
    public bool GetIsDirty() {
        return isDirty;
    }
    private void SetIsDirty(bool value) {
        isDirty = value;
    }
    public System.Drawing.Rectangle GetBounds() {
        return bounds;
    }
    private void SetBounds(System.Drawing.Rectangle value) {
        bounds = value;
    }
    /// <summary>
    /// AddPoint clears this flag, and the corner constructor sets it afterwards; RemovePoint and
    /// ClearPoints leave it unchanged.
    /// </summary>
    private bool isDirty;
    /// <summary>
    /// The constructors set this; adding or removing points here does not update it, so
    /// GetBoundingRectangle is the live extent.
    /// </summary>
    private System.Drawing.Rectangle bounds;
    public int Count() {
        return GetPointCount(points);
    }
    public PointCollection() {
        InitializeInstance(this);
        points = new System.Collections.Generic.List<System.Drawing.Point>();
        SetBounds(default (System.Drawing.Rectangle));
    }
    public PointCollection(System.Drawing.Point[] source) {
        InitializeInstance(this);
        points = new System.Collections.Generic.List<System.Drawing.Point>();
        // A null source throws on source.Length; repeated points in the array are stored once.
        for (int index = 0; index < source.Length; index++) {
            AddPoint(source[index]);
        }
        SetIsDirty(false);
        SetBounds(default (System.Drawing.Rectangle));
    }
    public PointCollection(System.Drawing.Point first, System.Drawing.Point second) {
        InitializeInstance(this);
        // Reordering first means the loops below always run from low to high, e.g. (3,4),(1,2)
        // becomes (1,2),(3,4) and yields 3×3 = 9 points.
        ClampCorners(ref first, ref second);
        points = new System.Collections.Generic.List<System.Drawing.Point>();
        for (int x = first.X; x <= second.X; x++) {
            for (int y = first.Y; y <= second.Y; y++) {
                AddPoint(new System.Drawing.Point(x, y));
            }
        }
        // Width and height are corner differences, so the example above gives (1,2,2,2) although
        // it covers three columns.
        SetBounds(new System.Drawing.Rectangle(first.X, first.Y, second.X - first.X, second.Y - first.Y));
        SetIsDirty(true);
    }
    public System.Drawing.Rectangle GetBoundingRectangle() {
        if (Count() == 0) {
            return default (System.Drawing.Rectangle);
        }
        // Seeding min and max from a real point, not zero, keeps all-negative coordinates correct;
        // e.g. (2,5),(7,1) gives Rectangle(2,1,5,4).
        System.Drawing.Point min = points[0];
        System.Drawing.Point max = points[0];
        foreach (System.Drawing.Point point in points) {
            if (point.X < min.X) {
                min.X = point.X;
            }
            if (point.Y < min.Y) {
                min.Y = point.Y;
            }
            if (point.X > max.X) {
                max.X = point.X;
            }
            if (point.Y > max.Y) {
                max.Y = point.Y;
            }
        }
        return new System.Drawing.Rectangle(min.X, min.Y, max.X - min.X, max.Y - min.Y);
    }
    public void AddPoint(System.Drawing.Point point) {
        // Contains is a linear scan, so building n points costs O(n²).
        if (!points.Contains(point)) {
            points.Add(point);
        }
        SetIsDirty(false);
    }
    public void RemovePoint(System.Drawing.Point point) {
        // Since duplicates are never added, removing the first match removes the point entirely.
        if (points.Contains(point)) {
            points.Remove(point);
        }
    }
    public void ClearPoints() {
        ClearList(points);
    }
    public bool ContainsPoint(System.Drawing.Point point) {
        return points.Contains(point);
    }
    public System.Drawing.Point this[int index] {
        get {
            return points[index];
        }
    }
    public static void NormalizeCorners(ref System.Drawing.Point first, ref System.Drawing.Point second) {
        int maxX = MaxOf(first.X, second.X);
        int maxY = MaxOf(first.Y, second.Y);
        // Picks whichever X is not the maximum, i.e. the smaller one.
        int minX = maxX == first.X ? second.X : first.X;
        int minY = MinOf(first.Y, second.Y);
        // Result is first = (min X, max Y), second = (max X, min Y); e.g. (5,1),(2,8) becomes
        // (2,8),(5,1).
        first.X = minX;
        first.Y = maxY;
        second.X = maxX;
        second.Y = minY;
    }
    public static void ClampCorners(ref System.Drawing.Point first, ref System.Drawing.Point second) {
        int maxX = MaxOf(first.X, second.X);
        int maxY = MaxOf(first.Y, second.Y);
        int minX = MinOf(first.X, second.X);
        int minY = MinOf(first.Y, second.Y);
        // Unlike NormalizeCorners, both coordinates of first become minima: (5,1),(2,8) becomes
        // (2,1),(5,8).
        first.X = minX;
        first.Y = minY;
        second.X = maxX;
        second.Y = maxY;
    }
    public System.Collections.Generic.IEnumerator<System.Drawing.Point> GetEnumerator() {
        return points.GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return points.GetEnumerator();
    }
    internal static int GetPointCount(object list) {
        // Any argument other than a List<Point> throws InvalidCastException.
        return ((System.Collections.Generic.List<System.Drawing.Point>)list).Count;
    }
    internal static void ClearList(object list) {
        ((System.Collections.Generic.List<System.Drawing.Point>)list).Clear();
    }
    internal static int MaxOf(int first, int second) {
        return System.Math.Max(first, second);
    }
    internal static int MinOf(int first, int second) {
        return System.Math.Min(first, second);
    }
    internal static void InitializeInstance(object a) { }
}
}
