namespace ProConOS_eCLR
{
  // One analog output channel: its limits and the value to write, in the caller's units.
  public struct ST_Value
  {
    public float rHI_Limit;
    public float rLO_Limit;
    public float rNormValue;
  }
}
