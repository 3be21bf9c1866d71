using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ProConOS_eCLR;
using Stubs;
using Xunit;

// Drives the block as the runtime does: __Init() once, then every 10 ms the module's answer into
// dwInputAddress, __Process(), and dwOutputAddress to the module.
public class BlockTests
{
  readonly IL_AO_V1_01 fb = new IL_AO_V1_01();
  readonly AnalogOutputModule module = new AnalogOutputModule();
  readonly Stopwatch watch = Stopwatch.StartNew();
  /// <summary>
  /// One entry per cycle, taken after __Process(): milliseconds since the test began, the step and
  /// the output word.
  /// </summary>
  readonly List<(long lMs, short iStep, uint dwOutput)> log = new List<(long, short, uint)>();
  /// <summary>
  /// When false, dwInputAddress is no longer written and keeps its last value, as if the module
  /// never answered.
  /// </summary>
  bool xModuleAnswers = true;

  public BlockTests()
  {
    fb.__Init();
  }

  void Cycle()
  {
    if(xModuleAnswers)
    {
      fb.dwInputAddress = module.Answer();
    }
    fb.__Process();
    module.Take(fb.dwOutputAddress);
    log.Add((watch.ElapsedMilliseconds, fb.iStep, fb.dwOutputAddress));
    Thread.Sleep(10);
  }

  void Run(int iMs, Func<bool> until = null)
  {
    long lEnd = watch.ElapsedMilliseconds + iMs;
    while(watch.ElapsedMilliseconds < lEnd && (until == null || !until()))
    {
      Cycle();
    }
  }

  void Configure(short iModulType, short iParameters = 0, short iOutputBehavior = 0, short iSelectChannels = 0)
  {
    fb.iModulType = iModulType;
    // Keeps the flag in step with the type, since a mismatch fails the settings check with code 8
    // in the theory below.
    fb.bTyp_BP_SF = iModulType == 3;
    fb.iParameters = iParameters;
    fb.iOutputBehavior = iOutputBehavior;
    fb.iSelectChannels = iSelectChannels;
    fb.udtChannel1.rHI_Limit = 100;
    fb.udtChannel1.rNormValue = 50;
    fb.udtChannel2.rHI_Limit = 100;
    fb.udtChannel2.rNormValue = 25;
  }

  void Activate()
  {
    fb.xActivate = true;
    // Up to 6 s because type 3 needs over 4 s to reach step 60; stops at the first cycle that
    // leaves the block active or failed.
    Run(6000, () => fb.xActive || fb.xError);
  }

  void AssertState(short iStep, bool xActive, bool xError, ushort wDiagCode, ushort wAddDiagCode, uint dwOutputAddress)
  {
    Assert.Equal((iStep, xActive, xError, wDiagCode, wAddDiagCode, dwOutputAddress),
      (fb.iStep, fb.xActive, fb.xError, fb.wDiagCode, fb.wAddDiagCode, fb.dwOutputAddress));
  }

  [Fact]
  public void DefaultsFailTheSettingsCheck()
  {
    fb.xActivate = true;
    Run(50);
    AssertState(0, false, true, 49664, 6, 0);
  }

  /// <summary>
  /// Each row starts from a valid setup and breaks one setting: HI limit 0 on channel 1 or 2 gives
  /// 1 or 2, iSelectChannels 3 gives 3, type 0 gives 4, iParameters -1 gives 5, iOutputBehavior 2
  /// gives 6, and type and flag out of step give 8.
  /// </summary>
  [Theory]
  [InlineData(0, 1, false, 0, 0, 0, 100, 1)]
  [InlineData(0, 1, false, 0, 0, 100, 0, 2)]
  [InlineData(3, 1, false, 0, 0, 100, 100, 3)]
  [InlineData(0, 0, false, 0, 0, 100, 100, 4)]
  [InlineData(0, 1, false, -1, 0, 100, 100, 5)]
  [InlineData(0, 1, false, 0, 2, 100, 100, 6)]
  [InlineData(0, 3, false, 0, 0, 100, 100, 8)]
  [InlineData(0, 2, true, 0, 0, 100, 100, 8)]
  public void SettingsCheckReportsTheFailingSetting(short iSelectChannels, short iModulType, bool bTyp_BP_SF,
    short iParameters, short iOutputBehavior, float rHI_Limit_CH1, float rHI_Limit_CH2, ushort wAddDiagCode)
  {
    Configure(iModulType, iParameters, iOutputBehavior, iSelectChannels);
    fb.bTyp_BP_SF = bTyp_BP_SF;
    fb.udtChannel1.rHI_Limit = rHI_Limit_CH1;
    fb.udtChannel2.rHI_Limit = rHI_Limit_CH2;
    fb.xActivate = true;
    Run(50);
    AssertState(0, false, true, 49664, wAddDiagCode, 0);
  }

  [Fact]
  public void Type3IsParameterizedWithTwoWaitsThenWritesUnmasked()
  {
    Configure(3, 1, 1);
    long lStart = watch.ElapsedMilliseconds;
    Activate();
    AssertState(70, true, false, 32768, 0, 32816u << 16 | 32857);
    Assert.Equal(32816u << 16, log.Last(e => e.iStep == 20).dwOutput);
    // Times count from before activation, so step 21 follows a wait of 2 to 3 s and step 60 comes
    // 4 to 5 s in.
    Assert.InRange(log.First(e => e.iStep == 21).lMs - lStart, 2000, 3000);
    Assert.InRange(log.First(e => e.iStep == 60).lMs - lStart, 4000, 5000);
    Cycle();
    // One more cycle writes the channels: 0x3A98 is 15000 in word 1 for channel 1 at 50, and
    // 0x1D4C is 7500 in word 0 for channel 2 at 25.
    Assert.Equal(0x3A981D4Cu, fb.dwOutputAddress);
  }

  [Theory]
  [InlineData(1, 0, 0, 32901, 32887)]
  [InlineData(2, 1, 1, 32899, 32921)]
  public void Types1And2AreParameterizedByCommands(short iModulType, short iParameters, short iOutputBehavior,
    int iParaWord, int iCommand)
  {
    Configure(iModulType, iParameters, iOutputBehavior);
    Activate();
    AssertState(70, true, false, 32768, 0, 0);
    // Word 1 of each logged output, keeping the first and every change; Where's index matches the
    // log index because Select keeps the order.
    var words = log.Select(e => (int)(e.dwOutput >> 16)).Where((w, i) => i == 0 || w != (int)(log[i - 1].dwOutput >> 16));
    Assert.Equal(new[] { 0, 32819, 32853, iParaWord, iCommand, 0 }, words);
  }

  [Theory]
  [InlineData(1, 1, 50, 0x01283A98u)]
  [InlineData(2, 25, 100, 0xC5687530u)]
  public void ActiveBlockWritesScaledChannels(short iModulType, float rValue_CH1, float rValue_CH2, uint dwOutputAddress)
  {
    Configure(iModulType);
    Activate();
    fb.udtChannel1.rNormValue = rValue_CH1;
    fb.udtChannel2.rNormValue = rValue_CH2;
    Cycle();
    // Type 1 expects 0x0128 = 296 for channel 1 at 1 and 0x3A98 = 15000 for channel 2 at 50; type
    // 2 expects 50536, which is -15000 in 16 bits, and 0x7530 = 30000.
    AssertState(70, true, false, 32768, 0, dwOutputAddress);
  }

  [Theory]
  [InlineData(1, 0x3A980000u)]
  [InlineData(2, 0x00001D48u)]
  public void OnlyTheSelectedChannelIsCheckedAndWritten(short iSelectChannels, uint dwOutputAddress)
  {
    Configure(1, iSelectChannels: iSelectChannels);
    if(iSelectChannels == 1)
    {
      // A HI limit of 0 would fail the settings check, so reaching step 70 shows the unselected
      // channel is not checked, and its word stays 0.
      fb.udtChannel2.rHI_Limit = 0;
    }
    else
    {
      fb.udtChannel1.rHI_Limit = 0;
    }
    Activate();
    Cycle();
    AssertState(70, true, false, 32768, 0, dwOutputAddress);
  }

  [Theory]
  [InlineData(-1, 25, 0, 49920, 1)]
  [InlineData(101, 25, 0, 49920, 2)]
  [InlineData(50, -1, 0, 49920, 3)]
  [InlineData(50, 101, 0, 49920, 4)]
  [InlineData(50, 25, 32800, 65535, 32800)]
  public void ActiveBlockStopsOnBadValueOrModuleError(float rValue_CH1, float rValue_CH2, ushort wFault,
    ushort wDiagCode, ushort wAddDiagCode)
  {
    Configure(1);
    Activate();
    fb.udtChannel1.rNormValue = rValue_CH1;
    fb.udtChannel2.rNormValue = rValue_CH2;
    // The fault word reaches the block through input word 1 on the next cycle; the last row
    // expects it back as wAddDiagCode, with wDiagCode 65535.
    module.wFault = wFault;
    Run(50);
    AssertState(0, false, true, wDiagCode, wAddDiagCode, 0);
  }

  [Fact]
  public void SilentModuleTimesOutAfterFiveSeconds()
  {
    Configure(3);
    // dwInputAddress keeps its __Init() value, so the block gets no answer and fails with code 7
    // after about 5 s.
    xModuleAnswers = false;
    fb.xActivate = true;
    long lStart = watch.ElapsedMilliseconds;
    Run(6000, () => fb.xError);
    Assert.InRange(watch.ElapsedMilliseconds - lStart, 5000, 5500);
    Assert.Equal((true, false, (ushort)49664, (ushort)7), (fb.xError, fb.xActive, fb.wDiagCode, fb.wAddDiagCode));
  }

  [Fact]
  public void ResetAndDeactivateClearTheBlock()
  {
    Configure(1);
    Activate();
    fb.xReset = true;
    Cycle();
    // xActivate is still true, so after this reset the block starts again within the next 500 ms.
    AssertState(30, false, false, 0, 0, 0);
    Run(500, () => fb.xActive);
    Assert.True(fb.xActive);
    module.wFault = 32832;
    fb.xActivate = false;
    // Deactivating while the fault word is set ends in an error instead of a clean stop.
    Cycle();
    AssertState(0, false, true, 65535, 32832, 0);
    module.wFault = 0;
    // xReset stays false for one cycle, so setting it again is a new false-to-true change; with
    // xActivate false the block stays idle.
    fb.xReset = false;
    Cycle();
    fb.xReset = true;
    Cycle();
    AssertState(0, false, false, 0, 0, 0);
  }
}
