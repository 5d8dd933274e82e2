namespace BriraVo.Utility.Logging
{
    /// <summary>
    /// How detailed a log entry is.
    /// </summary>
    public enum Detail { Verbose, Normal, Debug, Low, Medium, High, Module, Channel, Stack, EXC2, EXC3 }

    /// <summary>
    /// How serious a log entry is.
    /// </summary>
    public enum Severity { Notice, Warning, Error, ERR }

    /// <summary>
    /// Receives the entries that a component logs.
    /// </summary>
    public interface ILogger
    {
        void Log(string message, Detail detail, Severity severity);
    }

    /// <summary>
    /// A component that logs through the ILogger it is given.
    /// </summary>
    public interface ILogging
    {
        ILogger Logger { get; set; }
    }

    /// <summary>
    /// Base class of the logging components: an entry goes to the Logger when one is set, and is
    /// dropped otherwise.
    /// </summary>
    public class Logging : ILogging
    {
        protected ILogger m_logger = null;

        public virtual ILogger Logger
        {
            get { return m_logger; }
            set { m_logger = value; }
        }

        public void Log(string message)
        {
            Log(message, Detail.Normal, Severity.Notice);
        }

        public void Log(string message, Detail detail)
        {
            Log(message, detail, Severity.Notice);
        }

        public void Log(string message, Severity severity, Detail detail)
        {
            Log(message, detail, severity);
        }

        public void Log(string message, Detail detail, Severity severity)
        {
            ILogger logger = Logger;
            if (logger != null)
                logger.Log(message, detail, severity);
        }
    }
}
