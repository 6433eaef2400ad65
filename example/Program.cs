/*
 * Exercises each wrapper type once and prints what it reads back. Each object is held by a using
 * declaration, so all are disposed in reverse order of creation when the program ends. One
 * sub-mesh serves as the solid's face, the node's mesh and the scene's content, and the manager's
 * world size sets the scene's size.
 */
using System;
using Braletor.ModelDrive;

using var manager = new ModelManager(true, EnumMaterialOverrideMode.Color, 10);
Console.WriteLine($"manager: voxel recognition {manager.GetVoxelRecognition()}, override {manager.GetMaterialOverrideMode()}, world size {manager.GetWorldSize()}");
manager.SetModelUnit(EnumModelUnits.Meter);

// Four corners of a 2 x 4 x 1 block in three triangles; the second one repeats a vertex.
using var mesh = new SubMesh(new float[] { 0, 0, 0, 2, 0, 0, 0, 4, 0, 0, 0, 1 }, new uint[] { 0, 1, 2, 1, 1, 3, 0, 2, 3 });
// Interpolation holes run left to right, so Repair runs before GetIndices and the printed indices
// are those after repair; triangle 1 1 3 repeats a vertex, the kind MeshTests expects Repair to
// drop.
Console.WriteLine($"mesh: repair {mesh.Repair()}, indices {string.Join(" ", mesh.GetIndices())}, box {Text(mesh.GetBoundingBox())}");

using var solid = new Solid();
solid.SetFaces(new[] { mesh });
using var node = (MeshNode)manager.CreateNode(new[] { mesh }, new[] { solid }, "example", false, true);
Console.WriteLine($"node: {node.GetType().Name}");

using var scene = new Scene(new[] { mesh });
Console.Write($"scene: box {Text(scene.BoundingBox)}");
// Going by SceneTransformScalesAndCentersTheBoxOnce, world size 10 over the largest side 4 gives
// scale 2.5, so the box (0, 0, 0)-(2, 4, 1) becomes (-2.5, -5, -1.25)-(2.5, 5, 1.25) once centred
// on (1, 2, 0.5).
scene.ComputeTransform(manager.GetWorldSize());
Console.WriteLine($", after ComputeTransform {Text(scene.BoundingBox)}");

using var material = new Material(new ColorValue(0xFF8000), new ColorValue(0x202020), new ColorValue(0), new ColorValue(0xFFFFFF), 30, 0.75f, true, false, false, 1, 0.5f, 0.98f, 0.4f, 0.1f, 1);
Console.WriteLine($"material: color {material.Color.Value:X6}, shininess {material.Shininess}, opacity {material.Opacity}, double side {material.DoubleSide}, metal {material.Metal}");
using var texture = new Texture(true, false, true, 90, 1);
Console.WriteLine($"texture: repeat u {texture.URepeat}, v {texture.VRepeat}, alpha {texture.AlphaChannel}, angle {texture.WAngle}, depth {texture.Depth}");
using var spline = new HermiteSpline(new[] { new Vector3d(0, 0, 0), new Vector3d(1, 2, 3) }, new[] { new Vector3d(1, 0, 0), new Vector3d(0, 1, 0) }, new double[] { 0, 1 });
Vector3d end = spline.CtrlPoints[1];
Console.WriteLine($"spline: {spline.CtrlPoints.Length} points to ({end.X}, {end.Y}, {end.Z}), {spline.Tangetns.Length} tangents, parameters {string.Join(", ", spline.Parameters)}");

static string Text(BoundingBoxf box)
{
    return $"({box.MinX}, {box.MinY}, {box.MinZ})-({box.MaxX}, {box.MaxY}, {box.MaxZ})";
}
