// Stand-in for the native model library, which can't be had here: the holder types that the
// wrappers point at. A holder is unmanaged memory whose first 8 bytes are the address of the
// native object; the I_X types are the same holder seen through the library's interfaces.
namespace ModelDriveLib
{
    internal struct ModelManager
    {
    }

    internal struct MeshNode
    {
    }

    internal struct SymbolInstanceNode
    {
    }

    internal struct SceneNode
    {
    }

    internal struct GroupNode
    {
    }

    internal struct PGeometryNode
    {
    }

    internal struct SubMesh
    {
    }

    internal struct Material
    {
    }

    internal struct Solid
    {
    }

    internal struct Texture
    {
    }

    internal struct Scene
    {
    }

    internal struct Line
    {
    }

    internal struct HermiteSplineDivideResult
    {
    }

    internal struct HermiteSpline
    {
    }
}

namespace std
{
    internal struct I_ModelManager
    {
    }

    internal struct I_MeshNode
    {
    }

    internal struct I_SymbolInstanceNode
    {
    }

    internal struct I_SceneNode
    {
    }

    internal struct I_GroupNode
    {
    }

    internal struct I_PGeometryNode
    {
    }

    internal struct I_SubMesh
    {
    }

    internal struct I_Material
    {
    }

    internal struct I_Solid
    {
    }

    internal struct I_Texture
    {
    }

    internal struct I_Scene
    {
    }

    internal struct I_Line
    {
    }

    internal struct I_HermiteSplineDivideResult
    {
    }

    internal struct I_HermiteSpline
    {
    }
}

namespace ModelDrive
{
    internal abstract class AModelManager
    {
        internal enum EnumModelUnits
        {
            Millimeter,
            Centimeter,
            Meter,
            Inch,
            Foot
        }
    }
}
