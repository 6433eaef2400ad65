/*
 * Plain value types and enums passed between the wrappers and their callers; a BoundingBoxf with
 * no fields set is all zeros, which MeshTests uses for its expected minimum corner.
 */
namespace Braletor.ModelDrive
{
    public struct Vector3d
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public struct BoundingBoxf
    {
        public float MinX;
        public float MinY;
        public float MinZ;
        public float MaxX;
        public float MaxY;
        public float MaxZ;
    }

    public struct ColorValue
    {
        public ColorValue(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }

    /// <summary>
    /// ModelManagerTests casts each member by number to the native unit enum and compares names, so
    /// the order here must match that enum.
    /// </summary>
    public enum EnumModelUnits
    {
        Millimeter,
        Centimeter,
        Meter,
        Inch,
        Foot
    }

    public enum EnumMaterialOverrideMode
    {
        None,
        Color,
        All
    }

    public enum EnumMeshRepairResult
    {
        Unchanged,
        Repaired,
        Failed
    }

    public abstract class Node
    {
    }
}
