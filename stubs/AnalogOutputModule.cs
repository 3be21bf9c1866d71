// Stand-in for the analog output module, a device that is not on these machines. It answers the
// block's output words with its input words for the next cycle: each input word echoes the same
// output word, except that 32853 in word 1 is answered with 32784, and that a fault word, while
// set to non-zero, stands in input word 1 in place of the echo.
using System.Iec61131Lib;

namespace Stubs
{
  public class AnalogOutputModule
  {
    public ushort wFault;
    uint dwOutput;

    public void Take(uint dwOutputAddress)
    {
      dwOutput = dwOutputAddress;
    }

    public uint Answer()
    {
      uint dwInput = dwOutput;
      ushort wWord1 = BitUtilities.GetWord((byte)1, dwOutput);
      if(wWord1 == 32853)
      {
        wWord1 = 32784;
      }
      if(wFault != 0)
      {
        wWord1 = wFault;
      }
      BitUtilities.SetWord(wWord1, (byte)1, ref dwInput);
      return dwInput;
    }
  }
}
