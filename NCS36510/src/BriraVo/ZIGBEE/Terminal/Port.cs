namespace BriraVo.ZIGBEE.Terminal
{
    /// <summary>
    /// The board's MAC link as the program opens it: a ZIGBEEPort (UART with HDLC framing).
    /// </summary>
    public class Port : Device.ZIGBEEPort
    {
    }
}
