/*
 * Checks that the manager reads back its constructor values, that the public unit enum matches the
 * native one, that CreateNode gives a MeshNode, and that a second Dispose does not throw.
 */
using System;
using Xunit;

namespace Braletor.ModelDrive.Tests
{
    public class ModelManagerTests
    {
        [Fact]
        public void OptionsReadBack()
        {
            using var manager = new ModelManager(true, EnumMaterialOverrideMode.Color, 12.5f);
            manager.SetModelUnit(EnumModelUnits.Inch);

            Assert.True(manager.GetVoxelRecognition());
            Assert.Equal(EnumMaterialOverrideMode.Color, manager.GetMaterialOverrideMode());
            Assert.Equal(12.5f, manager.GetWorldSize());
        }

        [Fact]
        public void ModelUnitsKeepTheNativeNumbers()
        {
            foreach (EnumModelUnits unit in Enum.GetValues<EnumModelUnits>())
            {
                // The cast goes by number, so equal names mean each member has the same number as
                // its native namesake.
                Assert.Equal(unit.ToString(), ((global::ModelDrive.AModelManager.EnumModelUnits)unit).ToString());
            }
        }

        [Fact]
        public void CreateNodeGivesAMeshNode()
        {
            using var manager = new ModelManager(false, EnumMaterialOverrideMode.None, 1);
            using var mesh = new SubMesh(new float[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, new uint[] { 0, 1, 2 });
            using var solid = new Solid();
            solid.SetFaces(new[] { mesh });

            // Assert.IsType wants exactly MeshNode and returns the cast node, so the using
            // declaration disposes it.
            using var node = Assert.IsType<MeshNode>(manager.CreateNode(new[] { mesh }, new[] { solid }, "user", true, false));
        }

        [Fact]
        public void SecondDisposeDoesNothing()
        {
            var manager = new ModelManager(true, EnumMaterialOverrideMode.All, 1);
            var mesh = new SubMesh(new float[] { 0, 0, 0 }, new uint[0]);
            var spline = new HermiteSpline(new Vector3d[1], new Vector3d[1], new double[1]);
            IDisposable[] all = { manager, (MeshNode)manager.CreateNode(new[] { mesh }, new Solid[0], "", false, true), mesh, spline };

            // Each object, with the node after the manager that made it, is disposed twice in a
            // row; the test passes only if no call throws.
            foreach (IDisposable disposable in all)
            {
                disposable.Dispose();
                disposable.Dispose();
            }
        }
    }
}
