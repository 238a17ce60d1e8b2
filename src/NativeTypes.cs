using System.Runtime.InteropServices;

/// <summary>Three floats: x, y, z.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct Vector3d { }
/// <summary>Three doubles: x, y, z.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct XYZ { }
/// <summary>
/// The elastic network model. The offsets it is read through are listed with the
/// ElasticNetworkModel_ functions in ElasticNetworkModel.cs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1368)] internal struct ElasticNetworkModel { }
internal struct FileHandle
{
    /// <summary>x, y, z as doubles, then a vector of ints at 24.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)] internal struct CoordData { }
}
/// <summary>A grid cell: list head at 0, count at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct Cell
{
    /// <summary>Atom pointer at 0, next node at 4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Node { }
}
/// <summary>Cell count at 0, edge at 4, origin at 8, extent at 20, step at 32, cell pointers from 44.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4044)] internal struct Grid { }
[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct Cone { }
[StructLayout(LayoutKind.Sequential, Size = 676)] internal struct IntersectionPoint { }
[StructLayout(LayoutKind.Sequential, Size = 72)] internal struct Mass { }
/// <summary>Offset 0 force, 4 rest length, 8 constant, 12/16 masses, 20/24 bead indices.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct SpringDirect { }
[StructLayout(LayoutKind.Sequential, Size = 8736)] internal struct SuperAtom { }
/// <summary>Position at 0, radius at 12, colour at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct Atom { }
/// <summary>Byte 0 thread active, 1 backbone colours, 9 loaded, 92 initial scale done.</summary>
[StructLayout(LayoutKind.Sequential, Size = 96)] internal struct Protein { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CirclePlane { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct ArcBall_t { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct Haptics { }
/// <summary>A backbone link: the bead indices at 0 and 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ELNBackboneData { }
/// <summary>A GCHandle stored as a 32-bit int.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gcroot { }

namespace GLSL
{
    /// <summary>Program id at 0, geometry flag at 4, geometry input/output types and vertex count at 8, 12, 16.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct GLShader { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ShaderObject { }
}

/// <summary>A 4x4 float matrix, column after column, as glMultMatrixf takes it.</summary>
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct Matrix4fT { }
/// <summary>A 3x3 float matrix.</summary>
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct Matrix3fT { }
