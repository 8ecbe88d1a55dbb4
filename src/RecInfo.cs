using System;

namespace Report1
{
    /// <summary>
    /// One reading as it comes from the meter.
    /// </summary>
    public class RecInfo
    {
        public UInt16 Year;
        public UInt16 Month;
        public UInt16 Day;
        public UInt16 Hour;
        public UInt16 Minute;
        public UInt16 Second;
        public UInt16 reserved1;
        public UInt16 Value;
        public UInt16 MealType;
        public string Other = "";
    }

    /// <summary>
    /// The states of the serial-port exchange with the meter.
    /// </summary>
    public enum COMMSTATUS
    {
        INITIAL,
        WAIT_06H,
        OK_06H,
        WAIT_3206H,
        OK_3206H,
        WAIT_0604H,
        OK_0604H,
        WAIT_05EDH,
        NEED_05E6H,
        WAIT_05E6H,
        NEED_05E7H,
        WAIT_05E7H,
        NEED_DOWN,
        START_DOWN,
        DOWN_COMPLETE,
        START_ERASE,
        WAIT_ERASE
    }
}

namespace Report1.Modules
{
    // Named by a using of Form1.cs; the meter's records are in Report1 itself.
}
