// Stand-in for the PLC runtime's library, which is not on these machines: only the types and
// members that the function block uses, written from how it uses them.
using System;
using System.Diagnostics;

namespace ProConOS_eCLR
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
  public class FUNCTION_BLOCK : Attribute
  {
  }

  public struct __CSS
  {
  }

  // Q is true for the one call in which CLK is true after being false on the call before.
  public struct R_TRIG
  {
    public bool CLK;
    public bool Q;
    bool xLast;

    public void __Init()
    {
      CLK = false;
      Q = false;
      xLast = false;
    }

    public void __Process()
    {
      Q = CLK & !xLast;
      xLast = CLK;
    }
  }

  // Q is true for the one call in which CLK is false after being true on the call before.
  public struct F_TRIG
  {
    public bool CLK;
    public bool Q;
    bool xLast;

    public void __Init()
    {
      CLK = false;
      Q = false;
      xLast = false;
    }

    public void __Process()
    {
      Q = !CLK & xLast;
      xLast = CLK;
    }
  }

  // On-delay timer on real time: ET counts the milliseconds since the call at which IN became
  // true, and Q is true once ET reaches PT. While IN is false, Q is false and ET is 0.
  public struct TON
  {
    public bool IN;
    public uint PT;
    public bool Q;
    public uint ET;
    bool xRunning;
    long lStart;

    public void __Init()
    {
      IN = false;
      PT = 0;
      Q = false;
      ET = 0;
      xRunning = false;
    }

    public void __Process()
    {
      if(!IN)
      {
        xRunning = false;
        Q = false;
        ET = 0;
        return;
      }
      if(!xRunning)
      {
        xRunning = true;
        lStart = Stopwatch.GetTimestamp();
      }
      ET = (uint)Stopwatch.GetElapsedTime(lStart).TotalMilliseconds;
      Q = ET >= PT;
    }
  }

  public static class REAL_TO_WORD
  {
    // Rounds to the nearest whole number and keeps the low 16 bits: -15000 gives 50536.
    public static ushort __Process(float rValue)
    {
      return unchecked((ushort)(int)MathF.Round(rValue));
    }
  }
}

namespace System.Iec61131Lib
{
  public static class BitUtilities
  {
    // Word 0 is bits 0-15, word 1 bits 16-31.
    public static ushort GetWord(byte index, uint value)
    {
      return (ushort)(value >> (16 * index));
    }

    public static void SetWord(ushort word, byte index, ref uint value)
    {
      int iShift = 16 * index;
      value = (value & ~(0xFFFFu << iShift)) | ((uint)word << iShift);
    }

    public static void SetBit(bool xValue, byte bit, ref uint value)
    {
      value = xValue ? value | (1u << bit) : value & ~(1u << bit);
    }
  }
}
