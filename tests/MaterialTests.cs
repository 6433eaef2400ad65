/*
 * Checks that Material, Texture and HermiteSpline give back exactly what their constructors were
 * given. The float settings all get distinct values, so two of them swapped in the argument order
 * fail the comparison.
 */
using Xunit;

namespace Braletor.ModelDrive.Tests
{
    public class MaterialTests
    {
        [Fact]
        public void MaterialValuesReadBack()
        {
            // 0xFF102030 exceeds int.MaxValue, so the unchecked cast keeps its bits as a negative
            // int, which must come back unchanged.
            using var material = new Material(new ColorValue(unchecked((int)0xFF102030)), new ColorValue(1), new ColorValue(2), new ColorValue(3), 4, 0.5f, true, false, true, 6, 7, 8, 9, 10, 11);

            Assert.Equal(unchecked((int)0xFF102030), material.Color.Value);
            Assert.Equal(new[] { 1, 2, 3 }, new[] { material.Ambient.Value, material.Emissive.Value, material.Specular.Value });
            Assert.Equal(new[] { true, false, true }, new[] { material.DoubleSide, material.PolygonOffset, material.Metal });
            Assert.Equal(new[] { 4, 0.5f, 6, 7, 8, 9, 10, 11 }, new[] { material.Shininess, material.Opacity, material.BumpScale, material.Reflectivity, material.RefractionRatio, material.Roughness, material.Metalness, material.ImageFade });
        }

        [Fact]
        public void TextureValuesReadBack()
        {
            using var texture = new Texture(true, false, true, 1.5f, 2);

            Assert.Equal(new[] { true, false, true }, new[] { texture.URepeat, texture.VRepeat, texture.AlphaChannel });
            Assert.Equal(1.5f, texture.WAngle);
            Assert.Equal(2, texture.Depth);
        }

        [Fact]
        public void SplineListsReadBack()
        {
            Vector3d[] points = { new Vector3d(0, 1, 2), new Vector3d(3, 4, 5) };
            Vector3d[] tangents = { new Vector3d(1, 0, 0), new Vector3d(0, -1, 0) };
            using var spline = new HermiteSpline(points, tangents, new double[] { 0, 0.25 });

            // Array equality goes element by element and the Vector3d struct compares field by
            // field, so the points must come back in the same order with equal coordinates.
            Assert.Equal(points, spline.CtrlPoints);
            Assert.Equal(tangents, spline.Tangetns);
            Assert.Equal(new double[] { 0, 0.25 }, spline.Parameters);
        }
    }
}
