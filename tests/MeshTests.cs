/*
 * Checks sub-mesh storage, index repair, solid face lists and scene boxes. Positions holds four
 * vertices, (0,0,0), (2,0,0), (0,8,0) and (0,0,1), so valid indices run 0 to 3 and a mesh over all
 * of them spans (0,0,0)-(2,8,1).
 */
using Xunit;

namespace Braletor.ModelDrive.Tests
{
    public class MeshTests
    {
        private static readonly float[] Positions = { 0, 0, 0, 2, 0, 0, 0, 8, 0, 0, 0, 1 };

        [Fact]
        public void SubMeshKeepsItsDataAndBox()
        {
            using var mesh = new SubMesh(Positions, new uint[] { 0, 1, 2, 0, 2, 3 });

            Assert.Equal(Positions, mesh.GetPositions());
            Assert.Equal(new uint[] { 0, 1, 2, 0, 2, 3 }, mesh.GetIndices());
            BoundingBoxf expected = new BoundingBoxf { MaxX = 2, MaxY = 8, MaxZ = 1 };
            Assert.Equal(expected, mesh.BoundingBox);
            Assert.Equal(expected, mesh.GetBoundingBox());
        }

        /// <summary>
        /// In the second case (0, 1, 1) repeats a vertex and (0, 4, 2) points past the fourth
        /// vertex, so only (0, 2, 3) stays; in the third case both triangles go, and no triangle
        /// left counts as Failed.
        /// </summary>
        [Theory]
        [InlineData(new uint[] { 0, 1, 2, 0, 2, 3 }, EnumMeshRepairResult.Unchanged, new uint[] { 0, 1, 2, 0, 2, 3 })]
        [InlineData(new uint[] { 0, 1, 1, 0, 2, 3, 0, 4, 2 }, EnumMeshRepairResult.Repaired, new uint[] { 0, 2, 3 })]
        [InlineData(new uint[] { 2, 1, 2, 3, 4, 0 }, EnumMeshRepairResult.Failed, new uint[0])]
        public void RepairDropsDegenerateAndOutOfRangeTriangles(uint[] indices, EnumMeshRepairResult result, uint[] after)
        {
            using var mesh = new SubMesh(Positions, indices);

            Assert.Equal(result, mesh.Repair());
            Assert.Equal(after, mesh.GetIndices());
        }

        [Fact]
        public void SolidKeepsItsFaces()
        {
            using var first = new SubMesh(Positions, new uint[] { 0, 1, 2 });
            using var second = new SubMesh(Positions, new uint[] { 0, 2, 3 });
            using var solid = new Solid();
            SubMesh[] faces = { first, second };

            solid.SetFaces(faces);
            Assert.Same(faces, solid.GetFaces());
            // The expected list after these calls shows that SetFaces appends rather than
            // replaces, and that null adds nothing.
            solid.SetFaces(new[] { first });
            solid.SetFaces(null);
            Assert.Equal(new[] { first, second, first }, solid.GetFaces());
        }

        [Fact]
        public void SceneTransformScalesAndCentersTheBoxOnce()
        {
            using var first = new SubMesh(Positions, new uint[] { 0, 1, 2 });
            using var second = new SubMesh(new float[] { -2, 0, 0, 0, 0, 3 }, new uint[0]);
            using var scene = new Scene(new[] { first, second });

            Assert.Equal(new BoundingBoxf { MinX = -2, MaxX = 2, MaxY = 8, MaxZ = 3 }, scene.BoundingBox);
            // The combined box is 4 by 8 by 3 with centre (0, 4, 1.5); 2 over the largest side 8
            // gives scale 0.25, so Y becomes (0 - 4) * 0.25 = -1 to 1, Z ±0.375 and X ±0.5.
            BoundingBoxf expected = new BoundingBoxf { MinX = -0.5f, MinY = -1, MinZ = -0.375f, MaxX = 0.5f, MaxY = 1, MaxZ = 0.375f };
            scene.ComputeTransform(2);
            Assert.Equal(expected, scene.BoundingBox);
            // The same box again means each call must start from the unscaled box, not from the
            // last result.
            scene.ComputeTransform(2);
            Assert.Equal(expected, scene.BoundingBox);
        }
    }
}
