/*
 * Checks ComplexNumber arithmetic through SquareLength, the sum of the squared parts, so that each
 * expected value is an exact RealNumber and not a rounded double.
 */
using Xunit;

namespace MandelbrotLib.Tests
{
  public class ComplexNumberTests
  {
    static RealNumber N(int n)
    {
      return RealNumber.CreateByNumerator(n);
    }

    [Fact]
    public void ArithmeticShowsInSquareLength()
    {
      ComplexNumber a = new ComplexNumber(N(1), N(2));
      ComplexNumber b = new ComplexNumber(N(3), N(-1));
      // 4 + i, -2 + 3i, (1 + 2i)(3 - i) = 5 + 5i, 1/2 + i
      Assert.Equal(N(17), a.Add(b).SquareLength);
      Assert.Equal(N(13), a.Sub(b).SquareLength);
      Assert.Equal(N(50), a.Mul(b).SquareLength);
      Assert.Equal(N(5).Div(4), a.Div(2).SquareLength);
      Assert.True(a.GetNegative().Add(a).SquareLength.IsZero);
      Assert.True(ComplexNumber.Zero.SquareLength.IsZero);
    }

    [Fact]
    public void RoundToTruncatesBothParts()
    {
      ComplexNumber c = new ComplexNumber(RealNumber.CreateByDenominator(3, 2), RealNumber.CreateByDenominator(-3, 2));
      // Both parts of c are thirds with two fraction chunks. The test passes only if RoundTo(1)
      // cuts each part to the same value as the one-argument third; the minus sign drops out when
      // squared.
      c.RoundTo(1);
      RealNumber third = RealNumber.CreateByDenominator(3);
      Assert.Equal(third * third * 2, c.SquareLength);
    }
  }
}
