/*
 * Checks the geometry, bounds and hit region of the Line control, and that RoundAngle only changes
 * the shape once Width is set again.
 */
using System;
using System.Drawing;
using Common.Shapes;
using Xunit;

namespace Tests
{
  public class LineTests
  {
    [Fact]
    public void DefaultLineIsOneHundredByOne()
    {
      Assert.Equal(new Rectangle(0, 0, 100, 1), new Line().Bounds);
    }

    [Fact]
    public void DiagonalHasItsGeometryAndShape()
    {
      // A 30-40-50 right triangle: angle atan(40/30), length 50, center at the midpoint (15, 20).
      Line line = new Line(0, 0, 30, 40);

      Assert.Equal(Math.Atan(40.0 / 30), line.Angle, 5);
      Assert.Equal(50, line.Length, 5);
      Assert.Equal(new PointF(15, 20), line.Center);
      Assert.Equal(new Rectangle(0, 0, 30, 40), line.Bounds);
      // The region is shifted by the bounding box's top-left, (-0.4, -0.3).
      Assert.True(line.Region.IsVisible(15.4f, 20.3f));
      // This point is near the top-right corner of the box, far from the diagonal, so it lies
      // outside the region.
      Assert.False(line.Region.IsVisible(29f, 1f));
    }

    [Fact]
    public void VerticalLineIsAtRightAngle()
    {
      Assert.Equal((float)Math.PI / 2, new Line(5, 0, 5, 20).Angle);
    }

    [Fact]
    public void MovePlacesItAnew()
    {
      Line line = new Line(0, 0, 30, 40);
      // A horizontal line at y 100.5 gets a 100-by-1 box starting at y 100.
      line.Move(100, 100.5f, 200, 100.5f);

      Assert.Equal(new Rectangle(100, 100, 100, 1), line.Bounds);
    }

    [Fact]
    public void RoundAngleShowsOnceWidthIsSet()
    {
      Line line = new Line();
      line.Width = 10;
      Assert.Equal(10, line.Height);

      line.RoundAngle = 0.5f;
      Assert.Equal(10, line.Height);

      line.Width = 10;
      Assert.Equal(8, line.Height);
      Assert.False(line.Region.IsVisible(1f, 1f));
    }
  }
}
