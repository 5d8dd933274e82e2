/*
 * Exposes read-only voltage and current; shape matches IPowerSupply but types are unrelated.
 */
namespace BriraVo.Equipment
{
    public interface ISourceMeter
    {
        double Voltage { get; }

        double Current { get; }
    }
}
