/*
 * Read-only voltage and current readings; unlike IFunctionGenerator, not tied to IDevice.
 */
namespace BriraVo.Equipment
{
    public interface IPowerSupply
    {
        double Voltage { get; }

        double Current { get; }
    }
}
