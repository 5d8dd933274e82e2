/*
 * Extends IDevice with settable frequency, amplitude, offset and active waveform for generator
 * drivers.
 */
namespace BriraVo.Equipment
{
    public interface IFunctionGenerator<TMsg> : IDevice<TMsg>
    {
        double Frequency { get; set; }
        double Amplitude { get; set; }
        double Offset { get; set; }
        Waveform ActiveWaveform { get; set; }
    }
}
