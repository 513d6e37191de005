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
    }
  }
}
