/*
 * Samples a rectangle of the complex plane on a gx by gy grid and, for each point c, counts steps
 * of z ← z² + c from z = 0 until |z|² reaches 4 or the limit is hit. SetRegion sets the corners,
 * grid, reciprocals and precision and allocates the counts. Calculate then fills them, and the
 * indexer reads them.
 */
using System;

namespace MandelbrotLib
{
  public class MandelbrotSet
  {
    /// <summary>
    /// 像素点
    /// </summary>
    protected int[,] mPixels;
    /// <summary>
    /// 开始点
    /// </summary>
    protected RealNumber mX0;
    protected RealNumber mY0;
    /// <summary>
    /// 结束点
    /// </summary>
    protected RealNumber mX1;
    protected RealNumber mY1;
    /// <summary>
    /// 坐标距离
    /// </summary>
    protected RealNumber mRx;
    protected RealNumber mRy;
    /// <summary>
    /// 横纵点个数
    /// </summary>
    protected int mGx;
    protected int mGy;
    protected RealNumber mGx_Recip;
    protected RealNumber mGy_Recip;
    protected int mMaxIterations;
    /// <summary>
    /// 小数点后最大位数
    /// </summary>
    protected int mPrecision;

    public int this[int i, int j]
    {
      get
      {
        // i indexes x and j indexes y; after Calculate, counts range from 1 to the iteration limit
        // when that limit is at least 1.
        return mPixels[i, j];
      }
    }

    public int Precision
    {
      get
      {
        return mPrecision;
      }
    }

    public MandelbrotSet()
    {
      SetRegion(
        RealNumber.CreateByNumerator(-2),
        RealNumber.CreateByNumerator(-2),
        RealNumber.CreateByNumerator(2),
        RealNumber.CreateByNumerator(2),
        100,
        100
        );
      this.SetNumberOfIterations(100);
    }

    public void SetRegion(RealNumber x0, RealNumber y0, RealNumber x1, RealNumber y1, int gx, int gy)
    {
      // Renorm changes the caller's objects in place, and those same objects become the corners.
      x0.Renorm();
      y0.Renorm();
      x1.Renorm();
      y1.Renorm();
      mX0 = x0;
      mY0 = y0;
      mX1 = x1;
      mY1 = y1;
      mGx = gx;
      mGy = gy;
      // Division by the grid size is a multiply by these one-chunk truncated reciprocals, e.g.
      // 0x0.028F5C28 for 100.
      mGx_Recip = RealNumber.CreateByDenominator(gx);
      mGy_Recip = RealNumber.CreateByDenominator(gy);
      mRx = mX1.Sub(mX0);
      mRy = mY1.Sub(mY0);
      // Working precision is the largest fraction chunk count among the corners, and at least the
      // one fraction chunk of the reciprocals, so RoundTo always bounds the values' length.
      mPrecision = 1;
      mPrecision = Math.Max(mPrecision, x0.ChunksAfterDecimalPoint);
      mPrecision = Math.Max(mPrecision, y0.ChunksAfterDecimalPoint);
      mPrecision = Math.Max(mPrecision, x1.ChunksAfterDecimalPoint);
      mPrecision = Math.Max(mPrecision, y1.ChunksAfterDecimalPoint);
      mPixels = new int[mGx, mGy];
    }

    public void SetNumberOfIterations(int n)
    {
      mMaxIterations = n;
    }

    public void Calculate()
    {
      RealNumber limit = RealNumber.CreateByNumerator(4);
      int nx, ny;
      // (nx, ny) 网格位置
      for (nx = 0; nx < mGx; nx++)
      {
        // 计算复数的系数
        RealNumber a1 = mRx.Mul(RealNumber.CreateByNumerator(nx));
        // 复数部分的实数值
        a1 = a1.Mul(mGx_Recip);
        // With the defaults, nx = 50 gives 4·50·0x0.028F5C28 − 2 = −192·2⁻³², just under 0 because
        // the reciprocal is truncated.
        a1 = a1.Add(mX0);
        for (ny = 0; ny < mGy; ny++)
        {
          RealNumber b1 = mRy.Mul(RealNumber.CreateByNumerator(ny));
          b1 = b1.Mul(mGy_Recip);
          // 复数部分的虚数值
          b1 = b1.Add(mY0);
          ComplexNumber c1 = new ComplexNumber(a1, b1);
          // 复数可以认为可以通过递归表达式来表达
          // 无穷的，所以将部分很小的值截取了
          ComplexNumber c = ComplexNumber.Zero;
          int i;
          {
            for (i = 0; i < mMaxIterations; i++)
            {
              // 递归计算，超过范围停止递归，把结果直接输出
              if (c.SquareLength.AbsCompareTo(limit) >= 0)
                break;
              // Squaring doubles the count of fraction chunks, so without the RoundTo below the
              // numbers would keep growing each pass.
              c = c.Mul(c);
              c = c.Add(c1);
              // 减小误差
              c.RoundTo(mPrecision);
            }
          }
          // z is 0 at the first test, so a point with |c|² ≥ 4 stores 1, and one that never
          // escapes stores mMaxIterations.
          mPixels[nx, ny] = i;
        }
      }
    }
  }
}
