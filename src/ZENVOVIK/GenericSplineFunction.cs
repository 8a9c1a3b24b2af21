/*
 * A cursor walking the polyline through the added points, interpolating linearly. Steps are in
 * units where 1000 crosses one segment between consecutive points.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK
{
    public class GenericSplineFunction
    {
        const float SEGMENT_UNITS = 1000f;

        private List<Vector3> points = new List<Vector3>();
        private float cursor;

        float EndCursor
        {
            get { return Mathf.Max(0, points.Count - 1) * SEGMENT_UNITS; }
        }

        // last: this point ends the curve and the cursor goes back to its start.
        public void AddPoint(Vector3 point, bool last = false)
        {
            points.Add(point);
            if (last)
            {
                Restart();
            }
        }

        public void Restart()
        {
            cursor = 0f;
        }

        public void ForceEnd()
        {
            cursor = EndCursor;
        }

        // Advances and loops back to the first point after the last.
        public void Update(float step)
        {
            cursor += step;
            if (EndCursor > 0f)
            {
                cursor %= EndCursor;
            }
        }

        // Advances and stops at the last point.
        public void UpdateUntilEnd(float step)
        {
            cursor = Mathf.Min(cursor + step, EndCursor);
        }

        public Vector3 GetActualPoint()
        {
            if (points.Count < 2)
            {
                return points.Count == 1 ? points[0] : Vector3.zero;
            }

            int segment = Mathf.Min((int)(cursor / SEGMENT_UNITS), points.Count - 2);
            float t = (cursor - segment * SEGMENT_UNITS) / SEGMENT_UNITS;
            return Vector3.Lerp(points[segment], points[segment + 1], t);
        }
    }
}
