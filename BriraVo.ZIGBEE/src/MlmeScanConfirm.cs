/*
 * Exposes a decoded MLME-SCAN.confirm through Header and Data, both of which read the single
 * m_dataContainer field. That field starts null, so Header returns null and Data throws until a
 * container is assigned.
 */
using System;
using BriraVo.Communication;

namespace BriraVo.ZIGBEE
{
	/// <summary>
	/// This implements data definition and conversion for MLME-SCAN.confirm.
	/// </summary>
	public partial class ProtocolHdlc
    {
        [Serializable]
        public partial class MlmeScanConfirm : ADataSet, IMacMessage
	    {
            /// <summary>
            /// Starts null and is not set by the constructor.
            /// </summary>
            private DataContainer m_dataContainer = null;
            
            public MacHeader Header
            {
                get { return m_dataContainer; }
            }

            public CData Data
            {
                get { return m_dataContainer.Data; }
            }

            public MlmeScanConfirm() { }
	    }
    }
}
