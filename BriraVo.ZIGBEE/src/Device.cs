/*
 * Ties a ZIGBEE unit to one ZIGBEEPort: Port and zPort return that same port as its base and
 * concrete type, and Reset and ResetAsync send it a SysResetRequest.
 */
using System.Threading;
using System.Threading.Tasks;
using BriraVo.Equipment;
using BriraVo.Communication;

namespace BriraVo.ZIGBEE
{
    public partial class Device : ADevice<ADataSet>
    {
        public override DeviceInfo Info { get {
            return new DeviceInfo { Vendor="Northwind Devices", Name="ZIGBEE Evaluation Kit" };
        } }

        protected ZIGBEEPort m_port = null;
        public override DevicePort<ADataSet> Port { get { return m_port; } }
        public ZIGBEEPort zPort { get { return m_port; } }

        public Device()
        {
            m_port = new ZIGBEEPort();
        }

        /// <summary>
        /// Stores the given port as is; a null port makes Port return null and makes both resets
        /// throw.
        /// </summary>
        public Device(ZIGBEEPort port)
        {
            m_port = port;
        }

        public override void Reset()
        {
            m_port.Send(new ProtocolHdlc.SysResetRequest());
        }

        public Task ResetAsync(CancellationToken token)
        {
            return m_port.SendAsync(new ProtocolHdlc.SysResetRequest(), token);
        }
    }
}
