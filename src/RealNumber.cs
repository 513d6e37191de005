/*
 * Arbitrary-precision signed fixed-point numbers, stored as a sign plus a magnitude. The magnitude
 * is a low-to-high array of 32-bit chunks with mDecimalPointPos of them below the point, so chunk
 * i weighs 2^(32·(i − mDecimalPointPos)). Instance methods settle signs and zero, then call the
 * static Compare, Add, Sub and Mul, which work on unsigned chunk arrays; Mul goes through AddValue
 * in 16-bit halves. Division by an int multiplies by a reciprocal that CreateByDenominator builds
 * by hex long division. Most methods return new objects or the shared Zero, while Renorm, RoundTo
 * and TurnNegative change the object itself.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MandelbrotLib
{
  public partial class RealNumber : IComparable<RealNumber>, IEquatable<RealNumber>
  {
    protected enum Sign : sbyte { Negative = -1, Zero = 0, Positive = 1 }
    /// <summary>
    /// A chunk at this value is the only top chunk that overflows when a carry of 1 comes in, which
    /// Add uses to size its result.
    /// </summary>
    protected const uint kMaxU32 = UInt32.MaxValue;
    protected const uint kMaxU16 = UInt16.MaxValue;
    /// <summary>
    /// 65536,两个uint16相乘
    /// </summary>
    protected const uint kMaxU16P1 = kMaxU16 + 1;

    /// <summary>
    /// Sign.Zero marks zero whatever the chunks hold; most arithmetic and output methods test it
    /// before reading chunks.
    /// </summary>
    protected Sign mSign = Sign.Zero;
    /// <summary>
    /// low high
    /// </summary>
    protected uint[] mChunks = new uint[0];
    /// <summary>
    /// 不含0的长度
    /// </summary>
    protected int mEffeciveLength = 0;
    /// <summary>
    /// 小数点的位置，0.xxxxx对应这个值是0，10.11对应这个值是2
    /// 负数表示，当前数字整个在小数点右边，这个值表示有多少个0
    /// [Decimal Point Position]
    /// </summary>
    protected int mDecimalPointPos = 0;

    /// <summary>
    /// 有效块（小数部分全部累加）
    /// </summary>
    public int EffictiveChunkLength { get { return mEffeciveLength; } }

    /// <summary>
    /// 小数点后的整块块数，
    /// </summary>
    /// <remarks>
    /// 整数部分有块
    /// 或
    /// 小数部分有块
    /// 整个表达式都大于0的话，返回大于0的值，
    /// 否则返回0
    /// 也就是说只会返回正数
    /// </remarks>
    public int ChunksAfterDecimalPoint  { get { return Math.Max(mDecimalPointPos, 0); } }

    /// <summary>
    /// 默认小数点后保存1位精度
    /// </summary>
    protected const int kDefaultDecp = 1;

    public RealNumber() { }

    /// <summary>
    /// 重新格式化数字
    /// </summary>
    public void Renorm()
    {
      uint v;
      // Drops zero chunks from both ends, moving the point past those dropped from the bottom; an
      // all-zero value becomes Sign.Zero with an empty array.
      int i = mEffeciveLength - 1;
      // i ends at the top nonzero chunk, or −1 if there is none; j stops at the lowest nonzero
      // chunk but never goes above i.
      for ( ; i >= 0; i-- )
      {
        v = mChunks[i];
        if ( v != 0 )
          break;
      }
      int j;
      for ( j = 0 ; j < i ; j++ )
      {
        v = mChunks[j];
        if ( v != 0 )
          break;
      }
      // E.g. chunks [0, 5, 0] with length 3 and point 2 give i = 1 and j = 1, hence [5] with
      // length 1 and point 1, which is the same value 5·2⁻³².
      mEffeciveLength = i - j + 1;
      mDecimalPointPos -= j;
      uint[] r = new uint[mEffeciveLength];
      if ( mEffeciveLength > 0 )
        Array.Copy(mChunks, j, r, 0, mEffeciveLength);
      else
        mSign = Sign.Zero;
      mChunks = r;
    }

    public static RealNumber Zero
    {
      get
      {
        return kZero;
      }
    }

    /// <summary>
    /// 设置初始值（整数）
    /// </summary>
    /// <param name="num"></param>
    public static RealNumber CreateByNumerator(int num)
    {
      // 0 returns the shared Zero; otherwise a single integer chunk. Math.Abs throws
      // OverflowException for int.MinValue.
      if ( num == 0 )
        return Zero;
      RealNumber r = new RealNumber();
      r.mChunks = new uint[1] { (uint)Math.Abs(num) };
      r.mEffeciveLength = 1;
      r.mDecimalPointPos = 0;
      r.mSign = num > 0 ? Sign.Positive : Sign.Negative;
      return r;
    }

    /// <summary>
    /// 设置初始值（小数）
    /// </summary>
    /// <param name="denom"></param>
    public static RealNumber CreateByDenominator(int denom)
    {
      // One fraction chunk, that is eight hex digits of 1/denom.
      return CreateByDenominator(denom, kDefaultDecp);
    }

    /// <summary>
    /// 设置初始值(小数)
    /// </summary>
    /// <param name="denom"></param>
    /// <param name="decp"></param>
    public static RealNumber CreateByDenominator(int denom, int decp)
    {
      int i = 0;
      // 最大长度
      int mal = 0;
      ulong quotient = 0;
      ulong digit = 0;
      ulong rem = 0;
      // Widening to long before Abs keeps int.MinValue representable; a denom of 0 makes the first
      // % throw DivideByZeroException.
      ulong absdenom = (ulong)Math.Abs((long)denom);
      // 1/1 has no fraction digits.
      if ( absdenom == 1 )
        return CreateByNumerator(denom);
      ulong pow16 = 16;
      uint chunk = 0;
      bool foundnonzero = false;
      bool exact = false;
      // 末尾（right side ）0的个数
      int trailzerocount = 0;
      int shift = 0;
      // 累计添加
      List<uint> result = new List<uint>();

      // 小数有效位数（浮点表达式长度）
      int densize = decp * 8;

      // Long division in base 16, one hex digit per pass; pow16 and quotient wrap around, but
      // the remainder 16 * (16^i mod absdenom) they give always fits in a ulong.
      for ( i = 0 ; i < densize && !exact ; i++ )
      {
        // 得到余数
        rem = pow16 - quotient * absdenom;
        // Trace for denom 100: rem runs 16, 256, 896, 1536, 576, 1216, 256, 896, giving digits 0,
        // 2, 8, F, 5, C, 2, 8 and the chunk 0x028F5C28 with point 1. For denom 2 the first rem of
        // 16 divides exactly, giving 0x80000000, and the loop stops.
        exact = rem % absdenom == 0;
        digit = rem / absdenom;
        quotient = (quotient + digit) * 16;
        pow16 *= 16;
        // 通过计算得到非0个数，包含前置0
        if ( digit != 0 )
        {
          // 存在非0数
          foundnonzero = true;
        }
        // Zero digits before the first nonzero one are skipped. Each later digit fills its nibble,
        // most significant first, at bit (7 − i mod 8)·4, so a chunk is complete when i mod 8 is
        // 7.
        if ( foundnonzero )
        {
          // 找到第一个非0（不包含前置0）
          shift = (7 - i % 8) * 4;
          digit <<= shift;
          chunk |= (uint)digit;
          if ( i % 8 == 7 )
          {
            // Inserting at index 0 pushes earlier, more significant chunks to higher indices,
            // which gives the low-to-high chunk order.
            result.Insert(0, chunk);
            mal = result.Count;
            chunk = 0;
          }
        }
        else
        {
          // 前置0（小数）
          if ( i % 8 == 7 )
            trailzerocount++;
        }
      }
      // A partly filled chunk, left when the division ends exactly mid-chunk, is kept with its
      // unused low nibbles zero.
      if ( chunk != 0 )
      {
        result.Insert(0, chunk);
        mal = result.Count;
      }
      RealNumber r = new RealNumber();
      r.mChunks = new uint[result.Count];
      result.CopyTo(r.mChunks);
      r.mSign = denom > 0 ? Sign.Positive : Sign.Negative;
      r.mEffeciveLength = mal;
      // The point counts stored chunks plus skipped all-zero leading chunks, so the value is the
      // stored magnitude times 2^(−32·point).
      r.mDecimalPointPos = mal + trailzerocount;
      return r;
    }

    /// <summary>
    /// 如果符号相同，对数字大小进行比较，
    /// 符号不同
    /// Zero的大
    /// Positive大
    /// Negative小
    ///   对应两个Negative的情况，如果两个Negative的abs比较结果大，符号小，结果反转
    ///   2 > 1 -2 < -1
    ///   
    /// </summary>
    /// <param name="that"></param>
    /// <returns></returns>
    public int CompareTo(RealNumber that)
    {
      int i;
      if ( mSign == that.mSign )
      {
        if ( mSign == Sign.Zero )
          // 两个都是0
          return 0;
        // 符号相同
        i = AbsCompareTo(that);
        // 如果是负数，结果应该反过来
        if ( mSign == Sign.Negative )
          i = -i;
        return i;
      }
      // 符号不同
      if ( mSign == Sign.Positive )
        // 当前数大
        return 1;
      if ( mSign == Sign.Negative )
        // that大
        return -1;
      // 当前数是0
      if ( that.mSign == Sign.Positive )
        return -1;
      // that must be Negative
      return 1;
    }

    public int AbsCompareTo(RealNumber that)
    {
      // A zero's chunks and point position are ignored.
      if ( that.mSign == Sign.Zero )
        return mSign == Sign.Zero ? 0 : 1;
      if ( mSign == Sign.Zero )
        return -1;
      // Compares magnitudes only, e.g. −3 against 2 gives 1; two zeros give 0 without reading
      // chunks.
      return Compare(mChunks, that.mChunks, mDecimalPointPos, that.mDecimalPointPos, mEffeciveLength, that.mEffeciveLength);
    }

    public RealNumber Copy()
    {
      // A zero source yields the shared Zero. Otherwise the chunks are duplicated up to the
      // effective length, so in-place changes to the copy leave the source as it was.
      if ( mSign == Sign.Zero )
        return Zero;
      RealNumber r = new RealNumber();
      r.mChunks = new uint[mEffeciveLength];
      Array.Copy(mChunks, r.mChunks, mEffeciveLength);
      r.mSign = mSign;
      r.mEffeciveLength = mEffeciveLength;
      r.mDecimalPointPos = mDecimalPointPos;
      return r;
    }

    /// <summary>
    /// 取负
    /// </summary>
    /// <returns></returns>
    public RealNumber GetNegative()
    {
      // Uses the same chunk duplication as Copy, with Positive and Negative swapped.
      if ( mSign == Sign.Zero )
        return Zero;
      RealNumber r = new RealNumber();
      if ( mSign == Sign.Positive )
        r.mSign = Sign.Negative;
      else
        r.mSign = Sign.Positive;
      r.mChunks = new uint[mEffeciveLength];
      Array.Copy(mChunks, r.mChunks, mEffeciveLength);
      r.mEffeciveLength = mEffeciveLength;
      r.mDecimalPointPos = mDecimalPointPos;
      return r;
    }

    /// <summary>
    /// 对当前对象进行取负操作
    /// </summary>
    public void TurnNegative()
    {
      // Changes this object; a zero is left as zero.
      if ( mSign == Sign.Positive )
        mSign = Sign.Negative;
      else if ( mSign == Sign.Negative )
        mSign = Sign.Positive;
    }

    /// <summary>
    /// 保留小数多少位
    /// </summary>
    /// <param name="decp"></param>
    public void RoundTo(int decp)
    {
      // Truncates toward zero rather than rounding: the lowest head = point − decp chunks are
      // dropped, e.g. point 3 with decp 2 drops one chunk. If that removes every chunk, the value
      // becomes zero.
      if ( mDecimalPointPos <= decp || decp <= 0 )
        return;
      int head = mDecimalPointPos - decp;
      int newecl = mEffeciveLength - head;
      if ( newecl < 0 )
        newecl = 0;
      uint[] newchunks = new uint[newecl];
      int j;
      for(j=head;j<mEffeciveLength;j++)
      {
        newchunks[j - head] = mChunks[j];
      }
      mChunks = newchunks;
      mDecimalPointPos = decp;
      mEffeciveLength = newecl;
      if ( mEffeciveLength == 0 )
        mSign = Sign.Zero;
    }

    /// <summary>
    /// 实数相加
    /// </summary>
    /// <param name="that"></param>
    /// <returns></returns>
    public RealNumber Add(RealNumber that)
    {
      // 如果有一个为0，直接返回另一个
      if ( mSign == Sign.Zero )
        return that.Copy();
      // A zero operand yields a copy of the other, so a nonzero result is never one of the inputs.
      if ( that.mSign == Sign.Zero )
        return this.Copy();
      // r为要返回的结果
      RealNumber r = new RealNumber();
      // 符号相同，直接相加
      if ( mSign == that.mSign )
      {
        Add(out r.mChunks,
            out r.mDecimalPointPos, out r.mEffeciveLength,
            mChunks, that.mChunks,
            mDecimalPointPos, that.mDecimalPointPos,
            mEffeciveLength, that.mEffeciveLength);
        r.mSign = mSign;
      }
      // 符号不同，大的减小的
      else
      {
        // With unlike signs, the static Sub needs the larger magnitude first, and the result takes
        // that operand's sign; e.g. 2 + (−5) = −(5 − 2) = −3.
        int cmp = this.AbsCompareTo(that);
        // this大
        if ( cmp > 0 )
        {
          Sub(out r.mChunks,
            out r.mDecimalPointPos, out r.mEffeciveLength,
            mChunks, that.mChunks,
            mDecimalPointPos, that.mDecimalPointPos,
            mEffeciveLength, that.mEffeciveLength);
          r.mSign = mSign;
        }
        // b大
        else if ( cmp < 0 )
        {
          Sub(out r.mChunks,
            out r.mDecimalPointPos, out r.mEffeciveLength,
            that.mChunks, this.mChunks,
            that.mDecimalPointPos, this.mDecimalPointPos,
            that.mEffeciveLength, this.mEffeciveLength);
          r.mSign = that.mSign;
        }
        // a == b
        else
        {
          return Zero;
        }
      }
      if ( r.mEffeciveLength == 0 )
        return Zero;
      return r;
    }

    public RealNumber Sub(RealNumber that)
    {
      // 如果有一个为0，绝对值相加，符号相反
      if ( mSign == Sign.Zero )
        return that.GetNegative();
      // Zero minus b gives −b, and a minus zero gives a copy of a.
      if ( that.mSign == Sign.Zero )
        return this.Copy();
      RealNumber r = new RealNumber();
      // 符号不同，直接相加，符号取第一个
      if ( mSign != that.mSign )
      {
        Add(out r.mChunks,
            out r.mDecimalPointPos, out r.mEffeciveLength,
            mChunks, that.mChunks,
            mDecimalPointPos, that.mDecimalPointPos,
            mEffeciveLength, that.mEffeciveLength);
        r.mSign = mSign;
      }
      // 符号相同，大的减小的
      else
      {
        int cmp = AbsCompareTo(that);
        if ( cmp > 0 )
        {
          Sub(out r.mChunks,
            out r.mDecimalPointPos, out r.mEffeciveLength,
            mChunks, that.mChunks,
            mDecimalPointPos, that.mDecimalPointPos,
            mEffeciveLength, that.mEffeciveLength);
          r.mSign = mSign;
        }
        else if ( cmp < 0 )
        {
          Sub(out r.mChunks,
            out r.mDecimalPointPos, out r.mEffeciveLength,
            that.mChunks, mChunks,
            that.mDecimalPointPos, mDecimalPointPos,
            that.mEffeciveLength, mEffeciveLength);
          // When b's magnitude is larger, the difference is −(|b| − |a|), so b's sign is flipped;
          // e.g. −2 − (−5) = +(5 − 2) = 3.
          r.mSign = that.mSign == Sign.Positive ? Sign.Negative : Sign.Positive;
        }
        else
        {
          return Zero;
        }
      }
      if (r.mEffeciveLength == 0)
        return Zero;
      return r;
    }

    public RealNumber Mul(RealNumber that)
    {
      RealNumber r = new RealNumber();
      if (mSign == Sign.Zero || that.mSign == Sign.Zero)
        return Zero;
      r.mSign = mSign == that.mSign ? Sign.Positive : Sign.Negative;
      // Fraction chunk counts add, e.g. one plus one gives point 2, which is why repeated products
      // need RoundTo to stay bounded.
      r.mDecimalPointPos = mDecimalPointPos + that.mDecimalPointPos;
      r.mEffeciveLength = Mul(out r.mChunks, mChunks, that.mChunks, mEffeciveLength, that.mEffeciveLength);
      return r;
    }

    public RealNumber Add(int that)
    {
      RealNumber rn = CreateByNumerator(that);
      return this.Add(rn);
    }

    public RealNumber Sub(int that)
    {
      RealNumber rn = CreateByNumerator(that);
      return this.Sub(rn);
    }

    public RealNumber Mul(int that)
    {
      RealNumber rn = CreateByNumerator(that);
      return this.Mul(rn);
    }

    public RealNumber Div(int that)
    {
      // The reciprocal gets as many fraction chunks as this value has, at least one; e.g. an
      // integer over 3 uses 0x0.55555555 and keeps one fraction chunk.
      int decp = ChunksAfterDecimalPoint;
      if(decp == 0)
      {
        decp = 1;
      }
      return Div(that, decp);
    }

    /// <summary>
    /// 已知被除数和除数计算实数（小数）
    /// 每次计算的结果取8位，也就是4个字节，对应一个uint，如果进行计算时，进位，放到下一个字中
    /// </summary>
    /// <param name="that">除数，可以是负数</param>
    /// <param name="decp">小数点后保留的块数</param>
    /// <returns></returns>
    public RealNumber Div(int that, int decp)
    {
      // Multiplying by a truncated reciprocal makes the quotient's magnitude no larger than the
      // exact one.
      RealNumber rn = CreateByDenominator(that, decp);
      return this.Mul(rn);
    }

    /// <summary>
    /// 返回一个不够精确的结果
    /// </summary>
    /// <returns></returns>
    public double ToDouble()
    {
      if (mSign == Sign.Zero)
        return 0.0;
      double result = 0.0;
      int i = mEffeciveLength - 1;
      // powsto is the top chunk's weight exponent counted in chunks; e.g. [0x80000000, 1] with
      // point 1 gives 1·2⁰ + 0x80000000·2⁻³² = 1.5.
      int powsto = i - mDecimalPointPos;
      for (; i >= 0; i--)
      {
        double p = Math.Pow(2,powsto*32);
        uint v = mChunks[i];
        result += v * p;
        powsto--;
      }
      if (mSign == Sign.Negative)
        result = -result;
      return result;
    }

    public override string ToString()
    {
      if (mSign == Sign.Zero)
      {
        return "0";
      }
      StringBuilder sb = new StringBuilder();
      if (mSign == Sign.Negative)
        sb.Append("-");
      // Prints hex with eight digits per chunk. 1.5 prints as 00000001.80000000, and chunk 1 with
      // point 2 goes to the else branch and prints as .0000000000000001.
      if (mDecimalPointPos <= mEffeciveLength)
      {
        int i = mEffeciveLength - 1;
        // A negative point position stands for zero chunks below the stored ones.
        for (; i >= mDecimalPointPos; i--)
        {
          // E.g. chunk 1 with point −1 prints 0000000100000000 and no point.
          sb.Append(i >= 0 ? String.Format("{0:x8}", mChunks[i]) : "00000000");
        }
        if (i >= 0)
        {
          sb.Append(".");
          for (; i >= 0; i--)
          {
            sb.Append(String.Format("{0:x8}", mChunks[i]));
          }
        }
      }
      else
      {
        sb.Append(".");
        int i = mDecimalPointPos - 1;
        for (; i >= mEffeciveLength; i--)
        {
          sb.Append("00000000");
        }
        for (; i >= 0; i--)
        {
          sb.Append(String.Format("{0:x8}", mChunks[i]));
        }
      }
      return sb.ToString();
    }

    #region 运算符重载

    public static RealNumber operator +(RealNumber a, RealNumber b)
    {
      return a.Add(b);
    }

    public static RealNumber operator +(RealNumber a, int b)
    {
      return a.Add(b);
    }

    public static RealNumber operator +(int a, RealNumber b)
    {
      return b.Add(a);
    }

    public static RealNumber operator -(RealNumber a, RealNumber b)
    {
      return a.Sub(b);
    }

    public static RealNumber operator -(RealNumber a, int b)
    {
      return a.Sub(b);
    }

    public static RealNumber operator -(int a, RealNumber b)
    {
      // Computes b − a and negates it in place. Sub returns a new object or the shared Zero, and
      // TurnNegative leaves zero unchanged.
      RealNumber r = b.Sub(a);
      r.TurnNegative();
      return r;
    }

    public static RealNumber operator *(RealNumber a, RealNumber b)
    {
      return a.Mul(b);
    }
    public static RealNumber operator *(RealNumber a, int b)
    {
      return a.Mul(b);
    }

    public static RealNumber operator *(int a, RealNumber b)
    {
      return b.Mul(a);
    }

    public static RealNumber operator /(RealNumber a, int b)
    {
      return a.Div(b);
    }

    public static RealNumber operator -(RealNumber a)
    {
      return a.GetNegative();
    }

    public override bool  Equals(object obj)
    {
      RealNumber a = obj as RealNumber;
      if ((object)a == null)
        return false;
      // Equality is by value through CompareTo, so layouts that differ only in low zero chunks are
      // equal.
      return this.CompareTo(a) == 0;
    }

    public bool Equals(RealNumber that)
    {
      return this.CompareTo(that) == 0;
    }

    public override int GetHashCode()
    {
      // Hashes the value as Equals sees it: zero chunks on either end are dropped first.
      if (mSign == Sign.Zero)
        return 0;
      RealNumber r = Copy();
      r.Renorm();
      // E.g. 1 stored as [0, 1] with point 1 renormalizes to [1] with point 0, giving h = 1·31 + 0
      // = 31 and then 31·31 + 1 = 962.
      int h = (int)mSign * 31 + r.mDecimalPointPos;
      for (int i = 0; i < r.mEffeciveLength; i++)
        h = h * 31 + (int)r.mChunks[i];
      return h;
    }

    public static bool operator ==(RealNumber a, RealNumber b)
    {
      return a.CompareTo(b) == 0;
    }

    public static bool operator ==(RealNumber a, int b)
    {
      return a.CompareTo(CreateByNumerator(b)) == 0;
    }

    public static bool operator ==(int a, RealNumber b)
    {
      return b.CompareTo(CreateByNumerator(a)) == 0;
    }

    public static bool operator !=(RealNumber a, RealNumber b)
    {
      return a.CompareTo(b) != 0;
    }
    public static bool operator !=(RealNumber a, int b)
    {
      return a.CompareTo(CreateByNumerator(b)) != 0;
    }
    public static bool operator !=(int a, RealNumber b)
    {
      return b.CompareTo(CreateByNumerator(a)) != 0;
    }

    /// <summary>
    /// 小于的运算符
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator <(RealNumber a, RealNumber b)
    {
      return a.CompareTo(b) < 0;
    }

    /// <summary>
    /// 小于的运算符
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator <(RealNumber a, int b)
    {
      return a.CompareTo(CreateByNumerator(b)) < 0;
    }

    /// <summary>
    /// 小于的运算符
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator <(int a, RealNumber b)
    {
      // The operands are swapped, so the test is reversed: a < b exactly when b compares above a.
      return b.CompareTo(CreateByNumerator(a)) > 0;
    }

    /// <summary>
    /// 大于的运算符
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator >(RealNumber a, RealNumber b)
    {
      return a.CompareTo(b) > 0;
    }

    /// <summary>
    /// 大于的运算符
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator >(RealNumber a, int b)
    {
      return a.CompareTo(CreateByNumerator(b)) > 0;
    }

    /// <summary>
    /// 大于的运算符
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator >(int a, RealNumber b)
    {
      return b.CompareTo(CreateByNumerator(a)) < 0;
    }

    #endregion

    #region 静态方法

    /// <summary>
    ///  a,b两个数组比较
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="deca"></param>
    /// <param name="decb"></param>
    /// <param name="ecla"></param>
    /// <param name="eclb"></param>
    /// <returns></returns>
    protected static int Compare(uint[] a, uint[] b, int deca, int decb, int ecla, int eclb)
    {
      // 数组相应下标对应的数，应该越大，该值应该越大
      // 1111.01
      // 1111.001
      // 长度比较
      int ia, ib;
      // These are the integer chunk counts, that is, each top position; with nonzero top chunks,
      // the longer integer part has the larger magnitude.
      int deltaea = ecla - deca;
      int deltaeb = eclb - decb;
      if (deltaea > deltaeb)
        return 1;
      if (deltaea < deltaeb)
        return -1;
      // 从右到左比较
      for (ia = ecla - 1, ib = eclb - 1; ia >= 0 && ib >= 0; ia--, ib--)
      {
        if (a[ia] > b[ib])
          return 1;
        if (a[ia] < b[ib])
          return -1;
      }
      // 剩余部分
      for (; ia >= 0; ia--)
      {
        // Leftover chunks belong to one side only, and any nonzero one makes that side larger.
        // E.g. 1.5 ([0x80000000, 1], point 1) against 1 ([1], point 0) ties on 1 and then wins on
        // 0x80000000.
        if (a[ia] > 0)
          return 1;
      }
      for (; ib >= 0; ib--)
      {
        if (b[ib] > 0)
          return -1;
      }
      return 0;
    }

    /// <summary>
    /// 不需要考虑符号的加法
    /// </summary>
    /// <param name="result"></param>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="deca"></param>
    /// <param name="decb"></param>
    /// <param name="ecla"></param>
    /// <param name="eclb"></param>
    /// <returns></returns>
    public static void Add(out uint[] result, out int decr, out int eclr, uint[] a, uint[] b, int deca, int decb, int ecla, int eclb)
    {
      // 舍弃掉的部分，进位，否者舍弃低位
      int i;
      uint carry, vret, va, vb;
      decr = 0;
      // 小数部分长的数组
      uint[] highdecpartarray = null;
      // 短的小数部分
      int lowdecpartlength = 0;
      // 整数部分长的数组
      uint[] highintpartarray = null;
      // The array with fewer fraction chunks, and where the lower top lies in highintpartarray
      uint[] lowdecpartarray = null;
      int lowintendpos = 0;
      // 整数数组大小
      int len_a_ie = ecla - deca;
      int len_b_ie = eclb - decb;
      // Top ends of a and b, and the lower and higher of the two
      int enda, endb, endlow, endhigh;

      // The result point is the larger of the two. The array with more fraction chunks supplies
      // the lowest lowdecpartlength result chunks alone, and the other is added in above them.
      if (deca < decb)
      {
        // 小数部分需要循环存放的元素
        decr = decb;
        highdecpartarray = b;
        lowdecpartlength = decb - deca;
        // 整数部分叠加相同部分的循环数组
        lowdecpartarray = a;
      }
      else if (deca > decb)
      {
        decr = deca;
        highdecpartarray = a;
        lowdecpartlength = deca - decb;
        lowdecpartarray = b;
      }
      else
      {
        decr = deca;
        highdecpartarray = a;
        lowdecpartlength = 0;
        lowdecpartarray = b;
      }

      // enda and endb are each operand's top end in result positions; e.g. 1.5 (point 1) plus 2
      // (point 0) gives decr 1, enda 2 and endb 2.
      enda = len_a_ie + decr;
      endb = len_b_ie + decr;
      if (enda < endb)
      {
        endhigh = endb;
        endlow = enda;
        eclr = endb;
        // An incoming carry of at most 1 can overflow the longer operand's top only when that
        // chunk is 0xFFFFFFFF, so one extra chunk is reserved just then.
        if (b[eclb - 1] == kMaxU32)
          eclr++;
        // 最后的一个需要进位
        highintpartarray = b;
        // This is the index in the longer array of the position just above the shorter one's top.
        // It is negative when a gap of zero chunks separates the two operands.
        lowintendpos = eclb - (endb - enda);
      }
      else if (enda > endb)
      {
        endhigh = enda;
        endlow = endb;
        eclr = enda;
        if (a[ecla - 1] == kMaxU32)
          eclr++;
        highintpartarray = a;
        lowintendpos = ecla - (enda - endb);
      }
      else
      {
        // 同
        endlow = endhigh = enda;
        eclr = enda;
        {
          // 溢出后面需要进位，需要单独判断处理
          // 上述3种情况是可以简化计算的，即在循环条件中进行判断
          uint atop = a[ecla - 1];
          uint btop = b[eclb - 1];
          uint overflow = 0;
          // With equal tops the worst case is atop + btop + 1; e.g. an atop of 0xFFFFFFFF wraps
          // aplus1 to 0, so a chunk is reserved.
          uint aplus1 = atop + 0x1;
          if (aplus1 < atop)
            overflow = 1;
          uint sum = btop + aplus1;
          if (sum < btop)
            overflow = 1;
          if (overflow == 1)
          {
            eclr++;
          }
        }
      }
      result = new uint[eclr];

      // 已加数指针（正数部分）
      i = 0;
      // 先放入前面较长部分
      {
        // <0部分
        for (; i < lowdecpartlength && i < endlow; i++)
        {
          // Chunks below the other operand's lowest one are copied unchanged. The endlow bound
          // stops the copy where the lower operand ends when it lies wholly below the other.
          result[i] = highdecpartarray[i];
        }
      }
      // 计算相同部分
      {
        carry = 0;
        // 指向较短部分
        int sai = 0;
        // 正数部分相同的长度相加
        for (; i < endlow; i++)
        {
          va = highdecpartarray[i];
          vb = lowdecpartarray[sai];
          // Overflow shows as a sum smaller than an addend. The two checks cannot fire together,
          // since vb + carry wraps only to 0.
          vret = vb + carry;
          carry = 0;
          if (vret < vb)
            carry = 1;
          vret = va + vret;
          if (vret < va)
            carry = 1;
          // 将结果放入数字中去
          result[i] = vret;
          sai++;
        }
      }
      // 不同部分
      {
        // Zero chunks between the operands when they do not overlap.
        for (; lowintendpos < 0; i++)
        {
          result[i] = carry;
          carry = 0;
          lowintendpos++;
        }
        // >0部分
        int sai = lowintendpos;
        for (; i < endhigh; i++)
        {
          vb = highintpartarray[sai];
          vret = vb + carry;
          carry = 0;
          if (vret < vb)
            carry = 1;
          result[i] = vret;
          sai++;
        }
        // 最后一部分的进位
        if (carry != 0)
        {
          // A carry out of the top fills the chunk reserved earlier.
          result[i] = carry;
          i++;
        }
      }
      // 大小
      eclr = i;
    }

    /// <summary>
    /// 正数减法
    /// </summary>
    /// <param name="result"></param>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="deca"></param>
    /// <param name="decb"></param>
    /// <param name="ecla"></param>
    /// <param name="eclb"></param>
    protected static void Sub(out uint[] result, out int decr, out int eclr, uint[] a, uint[] b, int deca, int decb, int ecla, int eclb)
    {
      // 小数部分和整数部分都以uint为单位
      // 1111.010101
      // 010010.010000
      uint va, vb, vret;
      uint carry = 0;
      int i = 0, j = 0, k;
      int ia = 0;
      // Requires |a| ≥ |b| with a's top at or above b's, as Add and Sub ensure with AbsCompareTo;
      // otherwise a borrow would be left at the top.
      if (deca < decb)
      {
        decr = decb;
        result = new uint[ecla + decb - deca];
        // 短的部分多出来的
        k = decb - deca;
        // b has fraction chunks below a's lowest chunk (zero past b's end). Each gives
        // 0 - b[i] - borrow, and borrows from the next chunk unless both are zero.
        for (i = 0; i < k; i++)
        {
          va = 0;
          vb = i < eclb ? b[i] : 0;
          vret = vb + carry;
          carry = (vb | carry) == 0 ? 0u : 1;
          result[i] = va - vret;
        }
        // 较短的部分指针
        j = i;
      }
      else
      {
        decr = deca;
        // a's chunks below b's lowest one are copied as they are.
        result = new uint[ecla];
        k = deca - decb;
        for (i = 0; i < k; i++)
        {
          va = a[i];
          result[i] = va;
        }
        // a 的指针
        ia = i;
      }

      // 计算有交集的部分
      for (; j < eclb; )
      {
        va = a[ia];
        vb = b[j];
        // A borrow is taken when b[j] + borrow wraps to 0 or when the subtraction wraps, seen as a
        // result above va; e.g. 0 − 1 gives 0xFFFFFFFF and a borrow.
        vret = vb + carry;
        carry = 0;
        if (vret < vb)
          carry = 1;
        result[i] = va - vret;
        if (result[i] > va)
          carry = 1;
        i++;
        ia++;
        j++;
      }

      // 计算剩余部分
      for (; ia < ecla; )
      {
        va = a[ia];
        result[i] = va - carry;
        // The borrow continues only while va is below it, that is, when va is 0 and a borrow is
        // pending.
        carry = va >= carry ? 0u : 1 ;
        i++;
        ia++;
      }
      // Zero chunks on top are dropped.
      while (i > 0 && result[i - 1] == 0)
        i--;
      // Low zero chunks are kept; Renorm removes them.
      eclr = i;
    }

    /// <summary>
    /// a + v
    /// </summary>
    /// <param name="a"></param>
    /// <param name="v"></param>
    /// <returns></returns>
    /// <remarks>
    ///   67000000​f00e0000​00000000​ ×  ​4a1af100​010e00​
    /// 5bc889c0 00009f2d db90f099  98110b00 00000000 
    /// 6700 0000 f00e0000 
    ///               4a1a f100 010e 0
    /// 4a1a f100 010e0 000 
    ///     4a1a 1220
    /// 
    /// 小数点的位置不会变
    /// a * 65536
    /// </remarks>
    protected static int AddValue(ref uint[] res, uint v, int pos16)
    {
      // pos16 counts 16-bit steps from the bottom. An even step adds v to chunk pos16/2; an odd
      // one adds v's low half into the top of that chunk and its high half into the next.
      int pos32 = pos16 >> 1;
      int ia = pos32;
      uint cv, adv, vh16, vl16;
      if ( (pos16 & 1) == 0 )
      {
        cv = res[ia];
        adv = cv + v;
        res[ia] = adv;
        ia++;
        if ( adv < cv )
        {
          // The carry ripples up, incrementing chunks until one does not wrap to 0.
          for( ;ia < res.Length;ia++ )
          {
            res[ia]++;
            if ( res[ia] != 0 )
            {
              ia++;
              break;
            }
          }
        }
      }
      else
      {
        // a {0,65536} * b {0,65536}
        // a0,a1,a2,a3 * b0, b1, b2, b3
        // a0 * ( b0, b1, b2, b3 )
        // a1 * ( b0, b1, b2, b3 )
        // a2 * ( b0, b1, b2, b3 )
        // a3 * ( b0, b1, b2, b3 )
        // separated by left shift a 16 bits
        cv = res[ia];
        vl16 = v << 16;
        vh16 = v >> 16;
        adv = cv + vl16;
        res[ia] = adv;
        uint oflow16 = 0;
        if ( adv < cv )
        {
          // overflow
          vh16++;
          if ( vh16 == 0 )
          {
            oflow16 = 1;
          }
        }
        ia++;
        cv = res[ia];
        adv = cv + vh16;
        res[ia] = adv;
        ia++;
        if ( adv < cv )
          oflow16 = 1;
        if ( oflow16 == 1 )
        {
          for( ;ia < res.Length;ia++)
          {
            res[ia]++;
            if ( res[ia] != 0 )
            {
              ia++;
              break;
            }
          }
        }
      }
      // Returns the count of chunks up to the last one changed, less one if that chunk is 0; e.g.
      // adding 3 at step 1 to zeros writes 0x30000 and 0 and returns 1.
      return res[ia-1] > 0 ? ia : ia - 1;
    }

    /// <summary>
    /// a * b
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    protected static int Mul(out uint[] result, uint[] a, uint[] b, int ecla, int eclb)
    {
      // 两个大数相乘，采用字符串相乘类似的方案即可
      // 最终按照结果buffer中的解释方式处理
      // 使用字符串值的是8位数，这里需要使用到32位数
      // 使用的时候分解 8 * 4
      int mul_h = ecla + eclb;
      // 行高（16bit）
      int lna16 = ecla + ecla;
      int lnb16 = eclb + eclb;
      // A top chunk below 65536 has an empty upper half, so that 16-bit digit is left out.
      if ( a[ecla-1] < kMaxU16P1 )
        lna16--;
      if ( b[eclb-1] < kMaxU16P1 )
        lnb16--;
      uint sma, smb, mulv;
      // ecla + eclb chunks hold the whole product, since magnitudes below 2^(32m) and 2^(32n)
      // multiply to below 2^(32(m+n)).
      result = new uint[mul_h];
      int eclr = 0, ecladded;
      for( int ia16 = 0 ; ia16 < lna16 ; ia16++ )
      {
        for( int ib16 = 0 ; ib16 < lnb16 ; ib16++ )
        {
          int ia32 = ia16 >> 1;
          int ib32 = ib16 >> 1;
          if ( (ia16 & 1) == 1)
            sma = a[ia32] >> 16;
          else
            sma = a[ia32] & kMaxU16;
          if ( (ib16 & 1) == 1 )
            smb = b[ib32] >> 16;
          else
            smb = b[ib32] & kMaxU16;
          // The product fits in 32 bits, as (2^16 − 1)² < 2^32, and it lands at step ia16 + ib16.
          mulv = sma * smb;
          // E.g. [0x00010000] × [3]: a's digits are 0 and 1 and b's is 3, so only 1·3 at step 1
          // adds anything, giving [0x30000] = 196608 with length 1.
          ecladded = AddValue(ref result, mulv, ia16 + ib16);
          if ( eclr < ecladded )
            eclr = ecladded;
        }
      }
      return eclr;
    }
    
    #endregion

    /// <summary>
    /// The single zero instance, with Sign.Zero and no chunks; Zero, Copy, GetNegative and the
    /// arithmetic methods return it for zero results.
    /// </summary>
    protected static RealNumber kZero = new RealNumber();
  }
}
