using Xunit;

namespace MandelbrotLib.Tests
{
  public class MandelbrotSetTests
  {
    [Fact]
    public void DefaultSetCountsInsideAndOutside()
    {
      MandelbrotSet set = new MandelbrotSet();
      set.Calculate();
      Assert.Equal(1, set.Precision);
      // Pixel [50,50] is (0,0), which never escapes; pixel [0,0] is (-2,-2), which escapes at once.
      Assert.Equal(100, set[50, 50]);
      Assert.Equal(1, set[0, 0]);
      // (-2, tiny) and (tiny, -2) escape at once too.
      Assert.Equal(1, set[0, 50]);
      Assert.Equal(1, set[50, 0]);
      // The sum of all counts, from the same truncating arithmetic done with exact fractions.
      Assert.Equal(125520, Sum(set, 100));
    }

    [Fact]
    public void RegionAtOneFractionChunkMatchesExactArithmetic()
    {
      RealNumber third = RealNumber.CreateByDenominator(3, 1);
      RealNumber x = RealNumber.CreateByDenominator(4, 1) * -3;
      RealNumber y = RealNumber.CreateByDenominator(10, 1);
      MandelbrotSet set = new MandelbrotSet();
      set.SetRegion(x - third, y - third, x + third, y + third, 40, 40);
      set.SetNumberOfIterations(60);
      set.Calculate();
      Assert.Equal(1, set.Precision);
      Assert.Equal(81130, Sum(set, 40));
    }

    static int Sum(MandelbrotSet set, int grid)
    {
      int sum = 0;
      for (int nx = 0; nx < grid; nx++)
        for (int ny = 0; ny < grid; ny++)
          sum += set[nx, ny];
      return sum;
    }
  }
}
