//Small working replacement for the Bezier curve asset from Unity's asset store, which can't be had here.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BezierPoint {
    public Vector3 position, handle1;
}

public class BezierCurve : MonoBehaviour {
    List<BezierPoint> points = new List<BezierPoint>();

    public float length => Enumerable.Range(0, points.Count).Skip(1).Sum(Length);
    public BezierPoint[] GetAnchorPoints () => points.ToArray();
    public void RemovePoint (BezierPoint point) => points.Remove(point);

    public BezierPoint AddPointAt (Vector3 position) {
        points.Add(new BezierPoint { position = position });
        return points.Last();
    }

    public Vector3? GetPointAt (float t) {
        t *= length;
        for (int i = 1; i < points.Count; i++) {
            float part = Length(i);
            if (t <= part || i == points.Count - 1) return Point(i, t / part);
            t -= part;
        }
        return null;
    }

    internal override Component Copy () {
        BezierCurve copy = (BezierCurve)base.Copy();
        copy.points = points.ConvertAll(p => new BezierPoint { position = p.position, handle1 = p.handle1 });
        return copy;
    }

    float Length (int i) => Enumerable.Range(0, 10).Sum(s => (Point(i, s / 10f + .1f) - Point(i, s / 10f)).magnitude);

    //segment i, from points[i - 1] to points[i]: handle1 leads in, its mirror leads out
    Vector3 Point (int i, float t) {
        BezierPoint a = points[i - 1], b = points[i];
        float u = 1 - t;
        return a.position * (u * u * u) + (a.position - a.handle1) * (3 * u * u * t) + (b.position + b.handle1) * (3 * u * t * t) + b.position * (t * t * t);
    }
}
