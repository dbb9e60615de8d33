// Stand-in for AutoCAD's geometry types (a plain replacement, not AutoCAD).
using System;

namespace Autodesk.AutoCAD.Geometry
{
    [Serializable]
    public struct Point2d { public Point2d(double x, double y) { X = x; Y = y; } public double X, Y; }
    [Serializable]
    public struct Vector2d { public Vector2d(double x, double y) { X = x; Y = y; } public double X, Y; }
    /// <summary>
    /// X, Y and Z are writable fields here. In AutoCAD they are read-only properties, so code that
    /// assigns them builds only against this stub.
    /// </summary>
    [Serializable]
    public struct Point3d { public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; } public double X, Y, Z; }
    [Serializable]
    public struct Vector3d { public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; } public double X, Y, Z; }
    [Serializable]
    public struct Scale3d { public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; } public double X, Y, Z; }

    /// <summary>A 4x4 transform, stored row by row.</summary>
    [Serializable]
    public struct Matrix3d
    {
        private double[] m;

        public Matrix3d(double[] data) { m = (double[])data.Clone(); }

        public static Matrix3d Identity
        {
            get { return new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); }
        }

        public static Matrix3d Displacement(Vector3d v)
        {
            return new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });
        }

        public double[] ToArray() { return (double[])(m ?? Identity.m).Clone(); }

        /// <summary>left x this.</summary>
        public Matrix3d PreMultiplyBy(Matrix3d left)
        {
            double[] a = left.ToArray(), b = ToArray(), r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a[i * 4 + k] * b[k * 4 + j];
            return new Matrix3d(r);
        }
    }
}
