// Stand-in for the Vectrosity line library: a line keeps its points, in its draw transform's space; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Discrete }

	public enum Joins { Weld }

	public class VectorLine
	{
		public Transform drawTransform;
		public Vector3[] points3;

		public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
		{
			points3 = points;
		}

		// The points stay as given, relative to drawTransform; there is no screen to draw them on.
		public void Draw3D()
		{
		}
	}
}
