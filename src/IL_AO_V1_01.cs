/*
 * Runs a two-channel analog output module through a parameter handshake and then writes scaled
 * channel values to it. On each call, __Process first detects edges on xActivate and xReset and
 * runs three timers. It then executes the one case of a step machine that iStep selects. Step 10
 * checks the inputs. Steps 20/21 (module type 3) or 30/40/50 (types 1 and 2) exchange words with
 * the module through dwOutputAddress and dwInputAddress, step 60 reports active, and step 70
 * scales and writes the values on every scan. Errors set xError and report codes in wDiagCode and
 * wAddDiagCode, and a falling edge of xActivate or a rising edge of xReset clears all state back
 * to step 0.
 */
using ProConOS_eCLR;
using System.Iec61131Lib;
namespace ProConOS_eCLR
{
  [FUNCTION_BLOCK]
  public class IL_AO_V1_01 
  {
    /// <summary>
    /// A rising edge starts parameterisation. A falling edge clears all state and leaves the block
    /// inactive.
    /// </summary>
    public bool  xActivate;
    /// <summary>
    /// A rising edge clears all state. If xActivate is still true on that scan, parameterisation
    /// restarts from step 10.
    /// </summary>
    public bool  xReset;
    /// <summary>
    /// Only read. Word 1 and word 0 are compared with the words written to dwOutputAddress during
    /// the handshake, and are also checked for module status values.
    /// </summary>
    public uint  dwInputAddress;
    /// <summary>
    /// The block reads rNormValue, rLO_Limit and rHI_Limit of each channel. A selected channel must
    /// have rHI_Limit greater than rLO_Limit.
    /// </summary>
    public ST_Value  udtChannel1;
    public ST_Value  udtChannel2;
    /// <summary>
    /// 0 selects both channels, 1 only channel 1 and 2 only channel 2. Any other value fails
    /// validation with wAddDiagCode 3.
    /// </summary>
    public short  iSelectChannels;
    /// <summary>
    /// Accepts 1 to 3. Type 3 uses the step 20/21 handshake and a 0..1 range. Types 1 and 2 use
    /// steps 30 to 50, with ranges 0..1 and -1..1.
    /// </summary>
    public short  iModulType;
    /// <summary>
    /// Must be 0 or 1. It is sent as bit 16 of the parameter word in step 21 and as bit 17 in step
    /// 40.
    /// </summary>
    public short  iOutputBehavior;
    /// <summary>
    /// Must be 0 or 1. It is sent as bit 19 in step 21 and picks the confirmation word that step 50
    /// sends.
    /// </summary>
    public short  iParameters;
    /// <summary>
    /// Must be true for module type 3 and false for types 1 and 2, or validation fails with
    /// wAddDiagCode 8.
    /// </summary>
    public bool  bTyp_BP_SF;
    public bool  xActive;
    public bool  xError;
    /// <summary>
    /// Set to 49664 for parameter and timeout errors, 49920 for a channel value outside its limits,
    /// 65535 for a module status word, and 32768 once active.
    /// </summary>
    public ushort  wDiagCode;
    public ushort  wAddDiagCode;
    /// <summary>
    /// In step 70, word 1 carries channel 1 and word 0 carries channel 2. During steps 20 to 50 the
    /// same words carry handshake values. The whole value is cleared on reset and on any error in
    /// step 70.
    /// </summary>
    public uint  dwOutputAddress;
    public float  r_Value_CH1;
    public float  r_Value_CH2;
    public float  rMaxValue;
    public float  rAnalogOUT_CH2;
    /// <summary>
    /// Copy of iSelectChannels latched in step 10, together with the four limit copies below. Step
    /// 70 uses these copies, so it divides by the span that was validated even if the inputs change
    /// later.
    /// </summary>
    public short  iSelectChannels_Help;
    /// <summary>
    /// Scratch value for the parameter words built in steps 21 and 40. Only its word 1 is ever
    /// sent.
    /// </summary>
    public uint  dwPara;
    public float  rMinValue;
    /// <summary>
    /// The current step: 0 idle, 10 validate, 20/21 type-3 handshake, 30/40/50 type-1/2 handshake,
    /// 60 activate, 70 run.
    /// </summary>
    public short  iStep;
    [FUNCTION_BLOCK]
    public R_TRIG R_TRIG_Activate;
    [FUNCTION_BLOCK]
    public R_TRIG R_TRIG_Reset;
    /// <summary>
    /// Set in step 60 together with xActive. Step 70 scales only while both are true and xError is
    /// false.
    /// </summary>
    public bool  xParaDone;
    [FUNCTION_BLOCK]
    public F_TRIG F_TRIG_Activate;
    [FUNCTION_BLOCK]
    public TON TON_TimeOut;
    public float  rHI_Limit_CH2_Help;
    public float  rLO_Limit_CH2_Help;
    public float  rLO_Limit_CH1_Help;
    public float  rHI_Limit_CH1_Help;
    public bool  xStartTimeout;
    /// <summary>
    /// Holds input and parameter words shifted right by three, so the handshake comparisons ignore
    /// the low three bits of each word.
    /// </summary>
    public ushort  wInputAddressHelp;
    public ushort  wParaHelp;
    public ushort  wparaHelp2;
    public ushort  wInputAddressHelp2;
    public float  rResolution;
    public float  rAnalogOUT_CH1;
    public ushort  dHelp_CH1;
    public ushort  wHelp_CH2;
    public bool  xStartWaitPara1;
    public bool  xStartWaitPara2;
    [FUNCTION_BLOCK]
    public TON TON_WAIT_Para1;
    [FUNCTION_BLOCK]
    public TON TON_WAIT_Para2;
    /// <summary>
    /// Snapshot of iStep taken before dispatch. The cases form an else-if chain on this copy, so at
    /// most one step runs per call, and a step change takes effect on the next scan.
    /// </summary>
    public short _T_IL_AO_V1_01_00;
    public __CSS __css;
    /// <summary>
    /// Scratch results of single comparisons. Each one is written before it is read within the same
    /// scan.
    /// </summary>
    public bool __temp_1;
    public bool __temp_2;
    public bool __temp_3;
    public ushort __temp_4;
    public bool __temp_5;
    public bool __temp_6;
    public bool __temp_7;
    public ushort __temp_8;
    public bool __temp_9;
    public bool __temp_10;
    public bool __temp_11;
    public bool __temp_12;
    public bool __temp_13;
    public bool __temp_14;
    public bool __temp_15;
    public bool __temp_16;
    public bool __temp_17;
    public bool __temp_18;
    public bool __temp_19;
    public bool __temp_20;
    public bool __temp_21;
    public bool __temp_22;
    public bool __temp_23;
    public bool __temp_24;
    public bool __temp_25;
    public bool __temp_26;
    public bool __temp_27;
    public bool __temp_28;
    public bool __temp_29;
    public bool __temp_30;
    public bool __temp_31;
    public bool __temp_32;
    public bool __temp_33;
    public ushort __temp_34;
    public ushort __temp_35;
    public ushort __temp_36;
    public bool __temp_37;
    public bool __temp_38;
    public bool __temp_39;
    public bool __temp_40;
    public ushort __temp_41;
    public bool __temp_42;
    public bool __temp_43;
    public bool __temp_44;
    public bool __temp_45;
    public bool __temp_46;
    public bool __temp_47;
    public bool __temp_48;
    public bool __temp_49;
    public bool __temp_50;
    public float __temp_51;
    public float __temp_52;
    public float __temp_53;
    public float __temp_54;
    public bool __temp_55;
    public bool __temp_56;
    public bool __temp_57;
    public bool __temp_58;
    public float __temp_59;
    public float __temp_60;
    public float __temp_61;
    public float __temp_62;
    public bool __temp_63;
    public bool __temp_64;
    public bool __temp_65;
    public bool __temp_66;
    public bool __temp_67;
    public bool __temp_68;
    public bool __temp_69;
    public ushort __temp_70;
    public bool __temp_71;
    public bool __temp_72;
    public bool __temp_73;
    public ushort __temp_74;
    public bool __temp_75;
    public bool __temp_76;
    public bool __temp_77;
    public bool __temp_78;

    /// <summary>
    /// The defaults 3, 4, 2 and 2 are all outside the accepted ranges, so step 10 fails unless the
    /// caller sets these inputs. Each failing check overwrites wAddDiagCode, so with these defaults
    /// the last failure leaves it at 6.
    /// </summary>
    public void __Init()
    {
      iSelectChannels = 3;
      iModulType = 4;
      iOutputBehavior = 2;
      iParameters = 2;
      R_TRIG_Activate.__Init();
      R_TRIG_Reset.__Init();
      F_TRIG_Activate.__Init();
      TON_TimeOut.__Init();
      TON_WAIT_Para1.__Init();
      TON_WAIT_Para2.__Init();
    }

    public void __RInit()
    {
    }

    public void rctor()
    {
    }

    public void __Process()
    {
      bool xTrue = ((bool)true);
      // The edge detectors run first, so their Q outputs are valid for this scan only.
      R_TRIG_Activate.CLK = xActivate;
      R_TRIG_Activate.__Process();
      R_TRIG_Reset.CLK = xReset;
      R_TRIG_Reset.__Process();
      F_TRIG_Activate.CLK = xActivate;
      F_TRIG_Activate.__Process();
      // Stop or reset: every output and flag returns to its idle value before the module status is
      // read again below.
      if(F_TRIG_Activate.Q | R_TRIG_Reset.Q)
      {
        iStep = 0;
        xError = false;
        xActive = false;
        wDiagCode = 0;
        wAddDiagCode = 0;
        dwOutputAddress = 0;
        r_Value_CH1 = 0f;
        r_Value_CH2 = 0f;
        xStartTimeout = false;
        xStartWaitPara1 = false;
        xStartWaitPara2 = false;
        xParaDone = false;
        // Word 0 is checked after word 1, so word 0 wins when both words match. Each of the three
        // values has its low four bits clear, so the 65520 mask leaves wAddDiagCode equal to the
        // matched word; for example, 32800 stays 32800.
        __temp_1 = BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32784;
        __temp_2 = BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32800;
        __temp_3 = BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32832;
        if((__temp_1 | __temp_2 | __temp_3) == true)
        {
          xError = true;
          wDiagCode = (ushort)65535;
          __temp_4 = BitUtilities.GetWord((byte)1, dwInputAddress);
          wAddDiagCode = (ushort)((uint)__temp_4 & (uint)(ushort)65520);
        }
        __temp_5 = BitUtilities.GetWord((byte)0, dwInputAddress) == (ushort)32784;
        __temp_6 = BitUtilities.GetWord((byte)0, dwInputAddress) == (ushort)32800;
        __temp_7 = BitUtilities.GetWord((byte)0, dwInputAddress) == (ushort)32832;
        if((__temp_5 | __temp_6 | __temp_7) == true)
        {
          xError = true;
          wDiagCode = (ushort)65535;
          __temp_8 = BitUtilities.GetWord((byte)0, dwInputAddress);
          wAddDiagCode = (ushort)((uint)__temp_8 & (uint)(ushort)65520);
        }
      }
      // The timers run before the step machine, so a change to IN made by a step takes effect on
      // the next scan. On reset-and-restart, the reset branch drops xStartTimeout first, so the
      // timer restarts from zero before it is raised again below.
      TON_TimeOut.IN = xStartTimeout;
      TON_TimeOut.PT = 5000;
      TON_TimeOut.__Process();
      TON_WAIT_Para1.IN = xStartWaitPara1;
      TON_WAIT_Para1.PT = (uint)2000;
      TON_WAIT_Para1.__Process();
      TON_WAIT_Para2.IN = xStartWaitPara2;
      TON_WAIT_Para2.PT = (uint)2000;
      TON_WAIT_Para2.__Process();
      // Starts on a rising edge of xActivate, or restarts when xReset rises while xActivate is
      // still held.
      __temp_9 = xActivate & R_TRIG_Reset.Q;
      if((R_TRIG_Activate.Q | __temp_9) == true)
      {
        iStep = 10;
        xStartTimeout = true;
      }
      _T_IL_AO_V1_01_00 = iStep;
      if(_T_IL_AO_V1_01_00 == 10)
      {
        // A selected channel whose limits are equal fails here, and so does one with a NaN limit,
        // because the test negates rHI_Limit > rLO_Limit.
        __temp_10 = iSelectChannels == 0;
        __temp_11 = iSelectChannels == 1;
        if((__temp_10 | __temp_11) == true)
        {
          if(!(udtChannel1.rHI_Limit > udtChannel1.rLO_Limit))
          {
            xError = true;
            wDiagCode = (ushort)49664;
            wAddDiagCode = 1;
            iStep = 0;
          }
        }
        __temp_12 = iSelectChannels == 0;
        __temp_13 = iSelectChannels == 2;
        if((__temp_12 | __temp_13) == true)
        {
          if(!(udtChannel2.rHI_Limit > udtChannel2.rLO_Limit))
          {
            xError = true;
            wDiagCode = (ushort)49664;
            wAddDiagCode = 2;
            iStep = 0;
          }
        }
        // Each failing check sets iStep to 0 and overwrites wAddDiagCode, so only the last failure
        // is reported.
        __temp_14 = iSelectChannels > (short)2;
        __temp_15 = iSelectChannels < (short)0;
        if((__temp_14 | __temp_15) == true)
        {
          xError = true;
          wDiagCode = (ushort)49664;
          wAddDiagCode = 3;
          iStep = 0;
        }
        __temp_16 = iModulType > (short)3;
        __temp_17 = iModulType < (short)1;
        if((__temp_16 | __temp_17) == true)
        {
          xError = true;
          wDiagCode = (ushort)49664;
          wAddDiagCode = 4;
          iStep = 0;
        }
        __temp_18 = iParameters > (short)1;
        __temp_19 = iParameters < (short)0;
        if((__temp_18 | __temp_19) == true)
        {
          xError = true;
          wDiagCode = (ushort)49664;
          wAddDiagCode = 5;
          iStep = 0;
        }
        __temp_20 = iOutputBehavior > (short)1;
        __temp_21 = iOutputBehavior < (short)0;
        if((__temp_20 | __temp_21) == true)
        {
          xError = true;
          wDiagCode = (ushort)49664;
          wAddDiagCode = 6;
          iStep = 0;
        }
        __temp_22 = !bTyp_BP_SF;
        __temp_23 = iModulType == (short)3;
        if((__temp_22 & __temp_23) == true)
        {
          xError = true;
          wDiagCode = (ushort)49664;
          wAddDiagCode = 8;
          iStep = 0;
        }
        __temp_24 = bTyp_BP_SF == xTrue;
        __temp_25 = iModulType == 1;
        __temp_26 = iModulType == 2;
        __temp_27 = __temp_25 | __temp_26;
        if(( __temp_24 & __temp_27) == true)
        {
          xError = true;
          wDiagCode = (ushort)49664;
          wAddDiagCode = 8;
          iStep = 0;
        }
        // Latches the values used by step 70. The span check above makes each latched denominator
        // positive for every selected channel.
        rHI_Limit_CH1_Help = udtChannel1.rHI_Limit;
        rLO_Limit_CH1_Help = udtChannel1.rLO_Limit;
        rHI_Limit_CH2_Help = udtChannel2.rHI_Limit;
        rLO_Limit_CH2_Help = udtChannel2.rLO_Limit;
        iSelectChannels_Help = iSelectChannels;
        // Advances only while xError is false: type 3 goes to step 20, and types 1 and 2 go to
        // step 30.
        __temp_28 = !xError;
        __temp_29 = iModulType == (short)3;
        if((__temp_28 & __temp_29) == true)
        {
          iStep = 20;
        }
        __temp_30 = !xError;
        __temp_31 = iModulType == 1;
        __temp_32 = iModulType == 2;
        __temp_33 = __temp_31 | __temp_32;
        if(( __temp_30 & __temp_33) == true)
        {
          iStep = 30;
        }
      }
      else if(_T_IL_AO_V1_01_00 == 20)
      {
        // The handshake word is written to output word 1 on every scan. The answer matches when
        // input word 1 equals it after both are shifted right by three.
        if(iModulType == 3)
        {
          BitUtilities.SetWord((ushort)32816, (byte)1, ref dwOutputAddress);
          wParaHelp = (ushort)32816;
          wParaHelp = (ushort)((uint)wParaHelp >> 3);
          __temp_34 = BitUtilities.GetWord((byte)1, dwInputAddress);
          wInputAddressHelp = (ushort)((uint)__temp_34 >> 3);
          if(wInputAddressHelp == wParaHelp)
          {
            // The timer's Q reflects the previous scan, so the step waits the preset plus at least
            // one more scan. Clearing xStartWaitPara1 on leaving resets the timer.
            xStartWaitPara1 = true;
            if(TON_WAIT_Para1.Q == xTrue)
            {
              xStartWaitPara1 = false;
              iStep = 21;
            }
          }
        }
      }
      else if(_T_IL_AO_V1_01_00 == 21)
      {
        // Rebuilt from the constant on every scan, so bits set on earlier scans never pile up.
        // Bits 17 and 18 are cleared, bit 19 follows iParameters and bit 16 follows
        // iOutputBehavior. Any value other than 0 or 1 leaves the constant's bit as it is.
        dwPara = (uint)2152726528;
        BitUtilities.SetBit((bool)false, (byte)17, ref dwPara);
        BitUtilities.SetBit((bool)false, (byte)18, ref dwPara);
        if(iParameters == (short)0)
        {
          BitUtilities.SetBit((bool)false, (byte)19, ref dwPara);
        }
        if(iParameters == (short)1)
        {
          BitUtilities.SetBit((bool)true, (byte)19, ref dwPara);
        }
        if(iOutputBehavior == (short)0)
        {
          BitUtilities.SetBit((bool)false, (byte)16, ref dwPara);
        }
        if(iOutputBehavior == (short)1)
        {
          BitUtilities.SetBit((bool)true, (byte)16, ref dwPara);
        }
        // Word 1 of the built value goes to output word 0. The answer is compared with input word
        // 0, ignoring the low three bits of both words.
        BitUtilities.SetWord(( (ushort)( BitUtilities.GetWord((byte)1, dwPara) ) ), (byte)0, ref dwOutputAddress);
        __temp_35 = BitUtilities.GetWord((byte)1, dwPara);
        wParaHelp = (ushort)((uint)__temp_35 >> 3);
        __temp_36 = BitUtilities.GetWord((byte)0, dwInputAddress);
        wInputAddressHelp = (ushort)((uint)__temp_36 >> 3);
        if(wParaHelp == wInputAddressHelp)
        {
          // Once started, this timer keeps running, because only the reset branch clears
          // xStartWaitPara2.
          xStartWaitPara2 = true;
          if(TON_WAIT_Para2.Q == xTrue)
          {
            iStep = 60;
          }
        }
        // If iModulType has changed to 1 or 2 since validation, control moves to the type-1/2
        // handshake. This check comes last, so it wins over step 60 on the same scan.
        __temp_37 = iModulType == 1;
        __temp_38 = iModulType == 2;
        if((__temp_37 | __temp_38) == true)
        {
          iStep = 30;
        }
      }
      else if(_T_IL_AO_V1_01_00 == 30)
      {
        // Once 32853 is written to output word 1, it stays there, because 32819 is only written
        // while the word holds another value. 32853 is written when input word 1 matches 32819,
        // ignoring the low three bits.
        __temp_39 = iModulType == 1;
        __temp_40 = iModulType == 2;
        if((__temp_39 | __temp_40) == true)
        {
          if(BitUtilities.GetWord((byte)1, dwOutputAddress) != (ushort)32853)
          {
            BitUtilities.SetWord((ushort)32819, (byte)1, ref dwOutputAddress);
          }
          wparaHelp2 = (ushort)32819;
          wparaHelp2 = (ushort)((uint)wparaHelp2 >> 3);
          __temp_41 = BitUtilities.GetWord((byte)1, dwInputAddress);
          wInputAddressHelp2 = (ushort)((uint)__temp_41 >> 3);
          if(wInputAddressHelp2 == wparaHelp2)
          {
            BitUtilities.SetWord((ushort)32853, (byte)1, ref dwOutputAddress);
          }
          // Advances when input word 1 equals 32784 exactly. This is one of the values that the
          // status checks at reset and in step 70 report as an error.
          if(BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32784)
          {
            iStep = 40;
          }
        }
      }
      else if(_T_IL_AO_V1_01_00 == 40)
      {
        // Sets word 1 to 32896, sets bit 16, clears bit 19, takes bit 17 from iOutputBehavior, and
        // sets bit 18 for type 1 or clears it for type 2.
        BitUtilities.SetWord((ushort)32896, (byte)1, ref dwPara);
        BitUtilities.SetBit((bool)true, (byte)16, ref dwPara);
        BitUtilities.SetBit((bool)false, (byte)19, ref dwPara);
        if(iOutputBehavior == (short)0)
        {
          BitUtilities.SetBit((bool)false, (byte)17, ref dwPara);
        }
        if(iOutputBehavior == (short)1)
        {
          BitUtilities.SetBit((bool)true, (byte)17, ref dwPara);
        }
        if(iModulType == (short)1)
        {
          BitUtilities.SetBit((bool)true, (byte)18, ref dwPara);
        }
        if(iModulType == (short)2)
        {
          BitUtilities.SetBit((bool)false, (byte)18, ref dwPara);
        }
        BitUtilities.SetWord(( (ushort)( BitUtilities.GetWord((byte)1, dwPara) ) ), (byte)1, ref dwOutputAddress);
        // Unlike steps 20, 21 and 30, this step needs the full word echoed back, with no bits
        // ignored.
        if(BitUtilities.GetWord((byte)1, dwPara) == BitUtilities.GetWord((byte)1, dwInputAddress))
        {
          iStep = 50;
        }
      }
      else if(_T_IL_AO_V1_01_00 == 50)
      {
        // Sends the confirmation word that iParameters selects. Both echo checks run whatever
        // iParameters is, so an echo of either word clears output word 1 and moves to step 60.
        if(iParameters == (short)0)
        {
          BitUtilities.SetWord((ushort)32887, (byte)1, ref dwOutputAddress);
        }
        if(BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32887)
        {
          BitUtilities.SetWord((ushort)( 0 ), (byte)1, ref dwOutputAddress);
          iStep = 60;
        }
        if(iParameters == (short)1)
        {
          BitUtilities.SetWord((ushort)32921, (byte)1, ref dwOutputAddress);
        }
        if(BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32921)
        {
          BitUtilities.SetWord((ushort)( 0 ), (byte)1, ref dwOutputAddress);
          iStep = 60;
        }
      }
      else if(_T_IL_AO_V1_01_00 == 60)
      {
        // Needs xActivate still true and no error. It stops the timeout timer and reports 32768.
        __temp_42 = !xError;
        __temp_43 = xActivate == xTrue;
        if((__temp_42 & __temp_43) == true)
        {
          xStartTimeout = false;
          xActive = true;
          wDiagCode = 32768;
          wAddDiagCode = 0;
          xParaDone = true;
          iStep = 70;
        }
      }
      else if(_T_IL_AO_V1_01_00 == 70)
      {
        // Types 1 and 3 map onto 0..1 and type 2 onto -1..1, and every type is then multiplied by
        // 30000.
        __temp_44 = !xError;
        __temp_45 = xActive == xTrue;
        __temp_46 = xParaDone == xTrue;
        if(((__temp_44 & __temp_45) & __temp_46) == true)
        {
          __temp_47 = iModulType == 1;
          __temp_48 = iModulType == 3;
          if((__temp_47 | __temp_48) == true)
          {
            rMaxValue = 1f;
            rMinValue = 0f;
          }
          if(iModulType == 2)
          {
            rMaxValue = 1f;
            rMinValue = 1 * (float)( (float)( -1f) );
          }
          if(iModulType == 1)
          {
            rResolution = 30000f;
          }
          if(iModulType == 2)
          {
            rResolution = 30000f;
          }
          if(iModulType == 3)
          {
            rResolution = 30000f;
          }
          __temp_49 = iSelectChannels_Help == 0;
          __temp_50 = iSelectChannels_Help == 1;
          // For example, with limits 0..10 and rNormValue 2.5, type 1 gives 0.25 * 1 + 0 = 0.25,
          // which becomes 7500. Type 2 gives 0.25 * 2 - 1 = -0.5, which becomes -15000 before
          // conversion. The numerator uses the live rLO_Limit, while the denominator uses the
          // latched span.
          if((__temp_49 | __temp_50) == true)
          {
            __temp_51 = (float)( (float)( udtChannel1.rNormValue ) - (float)( udtChannel1.rLO_Limit ) );
            __temp_52 = (float)( rHI_Limit_CH1_Help - rLO_Limit_CH1_Help );
            __temp_53 = (float)( __temp_51 / __temp_52 );
            __temp_54 = (float)( rMaxValue - rMinValue );
            rAnalogOUT_CH1 = (float)( (float)( (float)( __temp_53 * __temp_54 ) + rMinValue ) );
            rAnalogOUT_CH1 = (float)( rAnalogOUT_CH1 * rResolution );
            dHelp_CH1 = REAL_TO_WORD .__Process((float)(rAnalogOUT_CH1));
            if(iModulType == 3)
            {
              BitUtilities.SetWord((ushort)dHelp_CH1, (byte)1, ref dwOutputAddress);
            }
            __temp_55 = iModulType == 1;
            __temp_56 = iModulType == 2;
            if((__temp_55 | __temp_56) == true)
            {
              // Types 1 and 2 clear the low three bits, so 7500 becomes 7496. Type 3 sends the
              // converted word unchanged. Channel 1 goes to output word 1.
              dHelp_CH1 = (ushort)((uint)dHelp_CH1 & (uint)(ushort)65528);
              BitUtilities.SetWord((ushort)dHelp_CH1, (byte)1, ref dwOutputAddress);
            }
          }
          __temp_57 = iSelectChannels_Help == 0;
          __temp_58 = iSelectChannels_Help == 2;
          if((__temp_57 | __temp_58) == true)
          {
            __temp_59 = (float)( (float)( udtChannel2.rNormValue ) - (float)( udtChannel2.rLO_Limit ) );
            __temp_60 = (float)( rHI_Limit_CH2_Help - rLO_Limit_CH2_Help );
            __temp_61 = (float)( __temp_59 / __temp_60 );
            __temp_62 = (float)( rMaxValue - rMinValue );
            rAnalogOUT_CH2 = (float)( (float)( (float)( __temp_61 * __temp_62 ) + rMinValue ) );
            rAnalogOUT_CH2 = (float)( rAnalogOUT_CH2 * rResolution );
            wHelp_CH2 = REAL_TO_WORD .__Process((float)(rAnalogOUT_CH2));
            // Channel 2 goes to output word 0, with the same masking for types 1 and 2.
            if(iModulType == 3)
            {
              BitUtilities.SetWord((ushort)wHelp_CH2, (byte)0, ref dwOutputAddress);
            }
            __temp_63 = iModulType == 1;
            __temp_64 = iModulType == 2;
            if((__temp_63 | __temp_64) == true)
            {
              wHelp_CH2 = (ushort)((uint)wHelp_CH2 & (uint)(ushort)65528);
              BitUtilities.SetWord((ushort)wHelp_CH2, (byte)0, ref dwOutputAddress);
            }
          }
        }
        // The checks below use the live iSelectChannels and limits, not the latched copies. They
        // run even on scans where scaling was skipped.
        r_Value_CH1 = udtChannel1.rNormValue;
        r_Value_CH2 = udtChannel2.rNormValue;
        // Each channel's range is checked only when the channel is selected.
        __temp_77 = iSelectChannels == 0;
        // Codes 1 and 2 mean channel 1 is below or above its limits, and 3 and 4 mean the same for
        // channel 2. When several checks fail, the later one wins.
        __temp_78 = iSelectChannels == 1;
        if((__temp_77 | __temp_78) == true)
        {
          if(r_Value_CH1 < udtChannel1.rLO_Limit)
          {
            xError = true;
            wDiagCode = (ushort)49920;
            wAddDiagCode = 1;
          }
          if(r_Value_CH1 > udtChannel1.rHI_Limit)
          {
            xError = true;
            wDiagCode = (ushort)49920;
            wAddDiagCode = 2;
          }
        }
        __temp_65 = iSelectChannels == 0;
        __temp_66 = iSelectChannels == 2;
        if((__temp_65 | __temp_66) == true)
        {
          if(r_Value_CH2 < udtChannel2.rLO_Limit)
          {
            xError = true;
            wDiagCode = (ushort)49920;
            wAddDiagCode = 3;
          }
          if(r_Value_CH2 > udtChannel2.rHI_Limit)
          {
            xError = true;
            wDiagCode = (ushort)49920;
            wAddDiagCode = 4;
          }
        }
        // The same module status check as in the reset branch, repeated on every scan of step 70.
        __temp_67 = BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32784;
        __temp_68 = BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32800;
        __temp_69 = BitUtilities.GetWord((byte)1, dwInputAddress) == (ushort)32832;
        if((__temp_67 | __temp_68 | __temp_69) == true)
        {
          xError = true;
          wDiagCode = (ushort)65535;
          __temp_70 = BitUtilities.GetWord((byte)1, dwInputAddress);
          wAddDiagCode = (ushort)((uint)__temp_70 & (uint)(ushort)65520);
        }
        __temp_71 = BitUtilities.GetWord((byte)0, dwInputAddress) == (ushort)32784;
        __temp_72 = BitUtilities.GetWord((byte)0, dwInputAddress) == (ushort)32800;
        __temp_73 = BitUtilities.GetWord((byte)0, dwInputAddress) == (ushort)32832;
        if((__temp_71 | __temp_72 | __temp_73) == true)
        {
          xError = true;
          wDiagCode = (ushort)65535;
          __temp_74 = BitUtilities.GetWord((byte)0, dwInputAddress);
          wAddDiagCode = (ushort)((uint)__temp_74 & (uint)(ushort)65520);
        }
        // Clearing the whole output discards any value the scaling wrote on this same scan, and
        // the block returns to step 0.
        if(xError == xTrue)
        {
          iStep = 0;
          xActive = false;
          dwOutputAddress = 0;
        }
      } 
      // Applies in any step once TON_TimeOut elapses. An existing error keeps its codes and iStep
      // is left unchanged, but steps 60 and 70 both need xError false, so activation cannot
      // complete.
      __temp_75 = TON_TimeOut.Q == xTrue;
      __temp_76 = !xError;
      if((__temp_75 & __temp_76) == true)
      {
        xError = true;
        xActive = false;
        wDiagCode = (ushort)49664;
        wAddDiagCode = 7;
        xParaDone = false;
      }
    }
  }
}
