/*
 * Pins down RealNumber's exact chunked arithmetic through its hexadecimal ToString form: eight hex
 * digits per chunk, integer chunks before the point, fraction chunks after it, a leading minus for
 * negatives and a lone 0 for zero. The tests cover int operators, comparison, truncation,
 * conversion to double, and carries or borrows across chunks.
 */
using System;
using Xunit;

namespace MandelbrotLib.Tests
{
  public class RealNumberTests
  {
    static RealNumber N(int n)
    {
      return RealNumber.CreateByNumerator(n);
    }

    // 2^-80: one chunk lying three chunks after the point.
    static RealNumber Tiny()
    {
      RealNumber r = RealNumber.CreateByDenominator(65536);
      // Each factor is 2^-16, so five of them give 2^-80. In the expected strings below, that
      // shows as 00010000 in the third fraction chunk.
      return r * r * r * r * r;
    }

    [Fact]
    public void ArithmeticIsExact()
    {
      RealNumber three = N(3);
      RealNumber quarter = RealNumber.CreateByDenominator(4);
      Assert.Equal("00000003.40000000", three.Add(quarter).ToString());
      Assert.Equal("00000002.c0000000", three.Sub(quarter).ToString());
      Assert.Equal(".c0000000", three.Mul(quarter).ToString());
      Assert.Equal("00000005", three.Add(2).ToString());
      Assert.Equal("-00000001", three.Sub(4).ToString());
      Assert.Equal("-00000006", three.Mul(-2).ToString());
      Assert.Equal(".c0000000", three.Div(4).ToString());
      // With 2 as the second argument, the quotient keeps two fraction chunks, and each is
      // 55555555 for one third.
      Assert.Equal(".5555555555555555", RealNumber.CreateByNumerator(1).Div(3, 2).ToString());
      Assert.Equal("-.40000000", RealNumber.CreateByDenominator(-4).ToString());
      Assert.Equal("00000002.40000000", (2 + quarter).ToString());
      Assert.Equal(".c0000000", (1 - quarter).ToString());
      Assert.Equal("-.c0000000", (quarter - 1).ToString());
      Assert.Equal("00000003.c0000000", (three + quarter * 3).ToString());
      Assert.Equal(".c0000000", (3 * quarter).ToString());
      // Halving the one-chunk quarter prints two fraction chunks, 2000000000000000, for one
      // eighth.
      Assert.Equal(".2000000000000000", (quarter / 2).ToString());
      Assert.Equal("-.40000000", (-quarter).ToString());
      // Copy and TurnNegative change only the copy, and GetNegative returns a new value, so three
      // stays positive throughout.
      RealNumber copy = three.Copy();
      copy.TurnNegative();
      Assert.Equal("-00000003", copy.ToString());
      Assert.Equal("00000003", three.ToString());
      Assert.Equal("-00000003", three.GetNegative().ToString());
      Assert.Equal("00000003", three.ToString());
    }

    [Fact]
    public void ComparesBySignThenSize()
    {
      RealNumber half = RealNumber.CreateByDenominator(2);
      RealNumber third = RealNumber.CreateByDenominator(3);
      Assert.True(half.CompareTo(third) > 0);
      Assert.True(half.GetNegative().CompareTo(third.GetNegative()) < 0);
      // AbsCompareTo ignores sign, so one half outweighs one third even when negated.
      Assert.True(half.GetNegative().AbsCompareTo(third) > 0);
      Assert.True(RealNumber.Zero.CompareTo(third.GetNegative()) > 0);
      Assert.True(RealNumber.Zero.CompareTo(third) < 0);
      Assert.True(half > third && third < half && half != third);
      Assert.True(half * 2 == 1 && 1 == half * 2 && half != 1 && 1 != half);
      Assert.True(half < 1 && 1 > half && !(half > 1) && !(1 < half));
      Assert.False(half.Equals(third));
      // Four halves less one less a half is again one half, so Equals on an object compares by
      // value.
      Assert.True(half.Equals((object)(half * 4 - 1 - half)));
      Assert.False(half.Equals((object)"half"));
      Assert.True((half - half).IsZero && !half.IsZero);
    }

    [Fact]
    public void PrecisionTruncatesToChunks()
    {
      RealNumber third = RealNumber.CreateByDenominator(3, 3);
      Assert.Equal(3, third.ChunksAfterDecimalPoint);
      Assert.Equal(3, third.EffictiveChunkLength);
      // Truncating to one chunk drops both the stored count and the effective count to one.
      third.RoundTo(1);
      Assert.Equal(".55555555", third.ToString());
      Assert.Equal(1, third.ChunksAfterDecimalPoint);
      Assert.Equal(1, third.EffictiveChunkLength);
      RealNumber negative = RealNumber.CreateByDenominator(-3, 2);
      // Truncation goes toward zero: the negative keeps the magnitude 55555555 and does not move
      // away from zero.
      negative.RoundTo(1);
      Assert.Equal("-.55555555", negative.ToString());
      Assert.Equal(0, N(7).ChunksAfterDecimalPoint);
      RealNumber quarter = RealNumber.CreateByDenominator(2) * RealNumber.CreateByDenominator(2);
      quarter.Renorm();
      Assert.Equal(RealNumber.CreateByDenominator(4), quarter);
    }

    [Fact]
    public void ReadsOutExactlyAndAsDouble()
    {
      RealNumber tiny = RealNumber.CreateByDenominator(65536);
      tiny = tiny * tiny * tiny;
      Assert.Equal(".000000000001000000000000", tiny.ToString());
      // 2^-48 is exact in a double, so this comparison needs no tolerance. The two-chunk third
      // below is checked to 15 places.
      Assert.Equal(Math.Pow(2, -48), tiny.ToDouble());
      RealNumber value = N(-1) - RealNumber.CreateByDenominator(2);
      Assert.Equal("-00000001.80000000", value.ToString());
      Assert.Equal(-1.5, value.ToDouble());
      Assert.Equal("0", RealNumber.Zero.ToString());
      Assert.Equal(0.0, RealNumber.Zero.ToDouble());
      Assert.Equal(1.0 / 3, RealNumber.CreateByDenominator(3, 2).ToDouble(), 15);
    }

    [Fact]
    public void SubtractionBorrowsOnlyWhenNeeded()
    {
      RealNumber quarter = RealNumber.CreateByDenominator(2) * RealNumber.CreateByDenominator(2);
      // One minus a quarter takes from the integer chunk, and three plus a negated quarter is
      // 11/4.
      Assert.Equal(RealNumber.CreateByDenominator(4) * 3, 1 - quarter);
      Assert.Equal(N(11).Div(4), 3 + -quarter);
    }

    [Fact]
    public void AddsAndSubtractsOperandsThatDoNotOverlap()
    {
      RealNumber tiny = Tiny();
      string sum = "00000005.0000000000000000000100000000000000000000";
      // Taking 2^-80 from 5 borrows through the fraction chunks. That leaves an integer part of 4,
      // ffffffff in the first two fraction chunks and ffff0000 in the third.
      string difference = "00000004.ffffffffffffffffffff00000000000000000000";
      Assert.Equal(sum, (N(5) + tiny).ToString());
      Assert.Equal(sum, (tiny + 5).ToString());
      Assert.Equal(difference, (N(5) - tiny).ToString());
      Assert.Equal("-" + difference, (tiny - 5).ToString());
      Assert.Equal("-" + difference, (-5 + tiny).ToString());
    }

    [Fact]
    public void DifferenceDropsAllZeroChunksOnTop()
    {
      RealNumber big = N(65536) * 65536 * 65536 * 65536;
      // big is 2^64, so the difference has zero top chunks. It must still print as a single
      // integer chunk and compare equal to 1.
      RealNumber one = (big + 1) - big;
      Assert.Equal("00000001", one.ToString());
      Assert.True(one == 1 && one < 2);
    }

    [Fact]
    public void ReciprocalsOfOneAndOfLargeDivisors()
    {
      Assert.Equal("00000001", RealNumber.CreateByDenominator(1).ToString());
      Assert.Equal("0000000a", (N(10) / 1).ToString());
      Assert.Equal("-0000000a", N(10).Div(-1).ToString());
      Assert.Equal(".00000008", RealNumber.CreateByDenominator(1 << 29).ToString());
      Assert.Equal(".0000000e5109e685", RealNumber.CreateByDenominator(300000007, 2).ToString());
      Assert.Equal("-.0000000200000004", RealNumber.CreateByDenominator(-2147483647, 2).ToString());
      // 0x54 is 84, which is six times 14, the truncated one-chunk reciprocal of 300000000. It is
      // not the truncated quotient 85.
      Assert.Equal(".00000054", (N(6) / 300000000).ToString());
    }

    [Fact]
    public void ZeroComparesBySizeNotPosition()
    {
      RealNumber tiny = Tiny();
      RealNumber dropped = Tiny();
      // Every chunk lies below the one kept fraction chunk.
      dropped.RoundTo(1);
      Assert.True(dropped.IsZero);
      // A value truncated to zero equals Zero, and a nonzero value is larger, wherever its chunks
      // lie.
      Assert.Equal(0, dropped.AbsCompareTo(RealNumber.Zero));
      Assert.True(RealNumber.Zero.AbsCompareTo(tiny) < 0);
      Assert.True(tiny.AbsCompareTo(RealNumber.Zero) > 0);
    }
  }
}
