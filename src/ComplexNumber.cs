/*
 * Complex arithmetic on pairs of RealNumber parts, plus a zero test added to RealNumber. Add, Sub,
 * Mul, Div and GetNegative work part by part through RealNumber and return a new ComplexNumber.
 * RoundTo instead truncates the two parts in place. Because the constructor keeps the given
 * references, parts shared with other objects change too.
 */
namespace MandelbrotLib
{
  public partial class RealNumber
  {
    public bool IsZero
    {
      get
      {
        return mSign == Sign.Zero;
      }
    }
  }

  public class ComplexNumber
  {
    protected static ComplexNumber sZero
      = new ComplexNumber(
          RealNumber.Zero,
          RealNumber.Zero
          );

    public ComplexNumber()
    {
      mReal = RealNumber.Zero;
      mImag = RealNumber.Zero;
    }

    public static ComplexNumber Zero
    {
      get
      {
        return sZero;
      }
    }

    public RealNumber SquareLength
    {
      get
      {
        // Squared modulus with no square root, so escape tests compare it against 4 rather than
        // against radius 2.
        RealNumber l0 = mReal.Mul(mReal);
        RealNumber l1 = mImag.Mul(mImag);
        return l0.Add(l1);
      }
    }

    public ComplexNumber(RealNumber real, RealNumber imag)
    {
      mReal = real;
      mImag = imag;
    }

    /// <summary>
    /// 复数相加
    /// </summary>
    /// <param name="that"></param>
    /// <returns></returns>
    public ComplexNumber Add(ComplexNumber that)
    {
      RealNumber r = mReal.Add(that.mReal);
      RealNumber i = mImag.Add(that.mImag);
      return new ComplexNumber(r, i);
    }

    /// <summary>
    /// 复数相减
    /// </summary>
    /// <param name="that"></param>
    /// <returns></returns>
    public ComplexNumber Sub(ComplexNumber that)
    {
      RealNumber r = mReal.Sub(that.mReal);
      RealNumber i = mImag.Sub(that.mImag);
      return new ComplexNumber(r, i);
    }

    /// <summary>
    /// 复数相乘
    /// </summary>
    /// <param name="that"></param>
    /// <returns></returns>
    public ComplexNumber Mul(ComplexNumber that)
    {
      // (a+bi)(c+di) = (ac − bd) + (bc + ad)i; e.g. (1+2i)(3+4i) = −5 + 10i.
      RealNumber r = mReal.Mul(that.mReal) - mImag.Mul(that.mImag);
      RealNumber i = mImag.Mul(that.mReal) + mReal.Mul(that.mImag);
      return new ComplexNumber(r, i);
    }

    /// <summary>
    /// 复数相除
    /// </summary>
    /// <param name="that"></param>
    /// <returns></returns>
    public ComplexNumber Div(int that)
    {
      // Each part is multiplied by a truncated reciprocal, so magnitudes can come out slightly
      // below the exact quotient.
      RealNumber r = mReal.Div(that);
      RealNumber i = mImag.Div(that);
      return new ComplexNumber(r,i);
    }

    public ComplexNumber GetNegative()
    {
      RealNumber r = mReal.GetNegative();
      RealNumber i = mImag.GetNegative();
      return new ComplexNumber(r, i);
    }

    public void RoundTo(int decp)
    {
      // A part already within decp fraction chunks, or any decp ≤ 0, is left unchanged.
      mReal.RoundTo(decp);
      mImag.RoundTo(decp);
    }

    public override string ToString()
    {
      return base.ToString();
    }

    protected RealNumber mReal;
    protected RealNumber mImag;
  }
}
