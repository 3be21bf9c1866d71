// Plays the PLC runtime's part for the block: creates it and the module stand-in, calls __Init()
// once, then takes its arguments in order: NAME=VALUE writes an input, fault=WORD sets the
// module's fault word, wait=MS runs the 10 ms cycle for MS milliseconds.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using ProConOS_eCLR;
using Stubs;

public static class Program
{
  static readonly IL_AO_V1_01 fb = new IL_AO_V1_01();
  static readonly AnalogOutputModule module = new AnalogOutputModule();
  static readonly Stopwatch watch = Stopwatch.StartNew();
  static readonly CultureInfo inv = CultureInfo.InvariantCulture;
  /// <summary>
  /// Set right after __Init() so that the starting state is never printed and a wait prints a line
  /// only when the state differs from the last one.
  /// </summary>
  static string sLast;

  public static int Main(string[] args)
  {
    fb.__Init();
    sLast = State();
    foreach(string sArg in args)
    {
      // Without '=' iSplit is -1, so the whole argument serves as both name and value.
      int iSplit = sArg.IndexOf('=');
      string sName = iSplit < 0 ? sArg : sArg.Substring(0, iSplit);
      string sValue = sArg.Substring(iSplit + 1);
      // Inputs are only written here; the block reads them at the next wait, so values given after
      // the last wait have no effect.
      switch(sName)
      {
        case "xActivate": fb.xActivate = bool.Parse(sValue); break;
        case "xReset": fb.xReset = bool.Parse(sValue); break;
        case "iSelectChannels": fb.iSelectChannels = short.Parse(sValue, inv); break;
        case "iModulType": fb.iModulType = short.Parse(sValue, inv); break;
        case "iOutputBehavior": fb.iOutputBehavior = short.Parse(sValue, inv); break;
        case "iParameters": fb.iParameters = short.Parse(sValue, inv); break;
        case "bTyp_BP_SF": fb.bTyp_BP_SF = bool.Parse(sValue); break;
        case "udtChannel1.rHI_Limit": fb.udtChannel1.rHI_Limit = float.Parse(sValue, inv); break;
        case "udtChannel1.rLO_Limit": fb.udtChannel1.rLO_Limit = float.Parse(sValue, inv); break;
        case "udtChannel1.rNormValue": fb.udtChannel1.rNormValue = float.Parse(sValue, inv); break;
        case "udtChannel2.rHI_Limit": fb.udtChannel2.rHI_Limit = float.Parse(sValue, inv); break;
        case "udtChannel2.rLO_Limit": fb.udtChannel2.rLO_Limit = float.Parse(sValue, inv); break;
        case "udtChannel2.rNormValue": fb.udtChannel2.rNormValue = float.Parse(sValue, inv); break;
        case "fault": module.wFault = ushort.Parse(sValue, inv); break;
        case "wait": Wait(int.Parse(sValue, inv)); break;
        default:
          Console.WriteLine($"unknown input {sName}");
          // Stops at the first unknown name with exit code 1; the arguments before it have already
          // taken effect.
          return 1;
      }
    }
    return 0;
  }

  static string State()
  {
    return $"iStep={fb.iStep} xActive={fb.xActive} xError={fb.xError} wDiagCode={fb.wDiagCode} wAddDiagCode={fb.wAddDiagCode} dwOutputAddress={fb.dwOutputAddress:X8}";
  }

  static void Wait(int iMs)
  {
    // wait=0 or a negative value runs no cycle.
    long lEnd = watch.ElapsedMilliseconds + iMs;
    while(watch.ElapsedMilliseconds < lEnd)
    {
      // The module answers the outputs it took after the previous cycle, so each reply reaches the
      // block one cycle later.
      fb.dwInputAddress = module.Answer();
      fb.__Process();
      module.Take(fb.dwOutputAddress);
      string sState = State();
      if(sState != sLast)
      {
        Console.WriteLine($"{watch.ElapsedMilliseconds} ms {sState}");
        sLast = sState;
      }
      // Each cycle lasts at least 10 ms, plus the time taken by the block and the printing.
      Thread.Sleep(10);
    }
  }
}
