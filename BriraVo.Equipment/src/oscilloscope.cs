/*
 * Abstract SCPI oscilloscope whose nested Channel objects have no port of their own. Each channel
 * sends its commands through a delegate supplied by the owning device, tagged with its channel
 * index.
 */
using System;

namespace BriraVo.Equipment
{
    public abstract class Oscilloscope : ScpiDevice
    {
        protected Oscilloscope() {}

        /// <summary>
        /// A channel holds only its index and the delegate, so every SendCommand call is routed
        /// back through the device that created it.
        /// </summary>
        public abstract class Channel
        {
            public delegate ScpiMessage SendCommandDelegate(ScpiMessage ScpiMessage);

            protected SendCommandDelegate SendCommandDel;
            protected readonly int m_index;

            public Channel(SendCommandDelegate scdel, int index)
            {
                SendCommandDel = scdel;
                m_index = index;
            }

            public ScpiMessage SendCommand(ScpiMessage message)
            {
                return SendCommandDel(message);
            }

            #region Waveform Source Functions
            public virtual double ProbeAttenuation
            {
                get
                {
                    throw new NotImplementedException("Probe Attenuation not implemented");
                }
                // For index 2 and value 10 this sends ":CHANnel2:PROBe 10"; the reply is
                // discarded, and the number is formatted with the current thread culture.
                set
                {
                    SendCommand(new ScpiMessage(":CHANnel" + m_index + ":PROBe " + value));
                }
            }
            #endregion

            /// <summary>
            /// Splits on commas and stops at the first blank field, returning only the values
            /// before it: "1.5,2, ,4" gives [1.5, 2], and "" gives an empty array.
            /// </summary>
            protected double[] ParseCSString(string datastring)
            {
                string[] arr = datastring.Split(',');
                double[] values = new double[arr.Length];
                for (int i = 0; i < arr.Length; ++i)
                {
                    if (arr[i].Trim() != "")
                        values[i] = Convert.ToDouble(arr[i]);

                    else
                    {
                        double[] beforeBlank = new double[i];
                        Array.Copy(values, beforeBlank, i);
                        return beforeBlank;
                    }
                }

                return values;
            }
        }
    }
}
