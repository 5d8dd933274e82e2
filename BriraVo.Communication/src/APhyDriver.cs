using System.Collections.Generic;
using BriraVo.Utility.Logging;

namespace BriraVo.Communication
{
    /// <summary>
    /// Provides a general implementation for a physical driver.
    /// </summary>
    /// <typeparam name="TPhy">Type of messages the physical interface handles.</typeparam>
    public abstract class APhyDriver<TPhy> : Logging, IPhyDriver<TPhy>
    {
        /// <summary>
        /// This field is volatile because the port sets it on open and clears it on close while the
        /// driver may be reading it from a receive thread.
        /// </summary>
        protected volatile dCallOnReceive<TPhy> m_onReceiveCallback = null;


        /// <summary>
        /// Gets whether the interface has been opened.
        /// </summary>
        abstract public bool IsOpen { get; }

        /// <summary>
        /// Opens the physical interface.
        /// </summary>       
        /// <remarks>Needed in the (likely unlikely) case where the interface itself needs parameter configuration before opened.</remarks>       
        /// <returns>true if opened, else false.</returns>
        abstract public bool Open();

        /// <summary>
        /// Closes the physical interface.
        /// </summary> 
        abstract public bool Close();
        
        /// <summary>
        /// Sends an item over the physical interface.
        /// </summary> 
        /// <param name="item">Item to send</param> 
        /// <returns>true when successful, else false</returns>
        abstract public bool Send(TPhy item);

        /// <summary>
        /// Performs an operation over the physical interface.
        /// </summary> 
        /// <param name="operation">Operation to perform</param> 
        /// <returns>true when successful, else false</returns>
        abstract public bool Perform(Operation operation);


        /// <summary>
        /// Callback for the interface above.
        /// </summary>
        public dCallOnReceive<TPhy> OnReceiveCallback 
        {
            get
            {
                // This is null while no port has the driver open, so a driver must check it before
                // it hands a received item up.
                return m_onReceiveCallback;
            }

            set
            {
                m_onReceiveCallback = value;
            }
        }

        /// <summary>
        /// Initializes the driver.
        /// </summary>
        /// <remarks>
        /// Instantiation and Init are separated to facilitate class usage in fexiable ways;
        /// do not invoke Init directly wheneer using a factory pattern, which will ready the driver through creation.
        /// </remarks> 
        /// <returns>true for success, else false.</returns>
        virtual public bool Init(Dictionary<string, string> configDict)
        {
            // The base driver ignores the configuration and always reports success; derived
            // drivers override this to read their settings.
            return true;
        }
    }
}
