/*
 * Evaluates a Catmull-Rom spline through pts at t from 0 to 1; the first and last points only
 * shape the end tangents.
 */
using UnityEngine;

public class CRSpline
{
	public Vector3[] pts;
	
	public Vector3 Interp(float t)
	{
		int numSections = pts.Length - 3;
		// t = 1 would pick section numSections, so Min clamps it to the last section, giving u =
		// 1.
		int currPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
		float u = t * (float)numSections - (float)currPt;
		
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];

		return .5f * (
			(-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b
			);
	}
}
