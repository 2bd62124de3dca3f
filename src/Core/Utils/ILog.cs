using System;

namespace Core.Utils
{
    /// <summary>
    /// Logging contract with four levels.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Check before building costly debug messages.
        /// </summary>
        bool IsDebugEnabled { get; }

        ///<summary>
        /// Determine if logging is enabled for the Info level
        ///</summary>
        bool IsInfoEnabled { get; }

        ///<summary>
        /// Determine if logging is enabled for the Warn level
        ///</summary>
        bool IsWarnEnabled { get; }

        ///<summary>
        /// Determine if logging is enabled for the Error level
        ///</summary>
        bool IsErrorEnabled { get; }

        void Debug(object message);

        /// <summary>
        /// Overloads taking an exception log it with the message at that level.
        /// </summary>
        void Debug(object message, Exception exception);

        void Info(object message);

        void Info(object message, Exception exception);

        void Warn(object message);

        void Warn(object message, Exception exception);

        void Error(object message);

        void Error(object message, Exception exception);

        /// <summary>
        /// Logs an exception with no separate message.
        /// </summary>
        void Error(Exception exception);
    }
}
