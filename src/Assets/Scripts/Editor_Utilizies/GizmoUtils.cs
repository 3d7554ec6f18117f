/*
 * Draws a circle in the XY plane as gizmo lines, using the given number of straight chords.
 */
using UnityEngine;

public static class GizmoUtils
{
    public static void draw_circle(Vector3 center, float radius, Color color, int segments = 64)
    {
        Gizmos.color = color;
        // With 64 segments, each chord spans about 0.098 radians; fewer segments give a coarser
        // polygon.
        float segmentSize = (2 * Mathf.PI) / segments;
        for (int i = 0; i < segments; i++)
        {
            float start_angle = segmentSize * i, end_angle = segmentSize * (i + 1);
            Gizmos.DrawLine(
                    center + new Vector3(Mathf.Cos(start_angle), Mathf.Sin(start_angle)) * radius,
                    center + new Vector3(Mathf.Cos(end_angle), Mathf.Sin(end_angle)) * radius
                );
        }
    }
}
