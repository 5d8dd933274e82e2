/*
 * Read-only contract for five double readings of a multimeter, without IDevice.
 */
namespace BriraVo.Equipment
{
    public interface IDigitalMultimeter
    {
        double VDC { get; }

        double VAC { get; }

        double R { get; }

        double IDC { get; }

        double IAC { get; }
    }
}
