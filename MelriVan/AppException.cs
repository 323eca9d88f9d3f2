/*
 * Defines an application exception that carries an event id, a numeric severity, a severity state
 * and a category. Every constructor ends in one of two base calls that set all four values.
 * Helpers flatten a chain of inner messages into one text, wrap any exception and merge a list of
 * these exceptions into one.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace MelriVan
{
    public class AppException : Exception
    {
        public ExceptionTypeEnum Type { get; } = ExceptionTypeEnum.Critical;
        public int IdEvent { get; }
        public int Severity { get; } = -1;
        public int SeverityState { get; }

        public AppException(string msg)
          : this(msg, 0, 16, 0, ExceptionTypeEnum.Critical, null)
        {
        }

        public AppException(string msg, Exception innerException)
          : this(msg, 0, 16, 0, ExceptionTypeEnum.Critical, innerException)
        {
        }

        public AppException(string msg, int id, Exception innerException)
          : this(msg, id, 16, 0, ExceptionTypeEnum.Critical, innerException)
        {
        }

        public AppException(string msg, int id, int severity, int severityState)
          : this(msg, id, severity, severityState, null)
        {
        }

        public AppException(string msg, int id)
          : this(msg, id, 16, 0, ExceptionTypeEnum.Critical, null)
        {
        }

        /// <summary>
        /// The category comes from severity: below 10 is Info, below
        /// Helpers.SeverityErrorsEnum.Error is Warning, and anything else is Critical, so severity
        /// 5 gives Info.
        /// </summary>
        public AppException(string msg, int id, int severity, int severityState, Exception innerException)
          : this(msg, id, severity, severityState, (severity < 10) ? ExceptionTypeEnum.Info : ((severity < (int)Helpers.SeverityErrorsEnum.Error) ? ExceptionTypeEnum.Warning : ExceptionTypeEnum.Critical), innerException)
        {
        }

        /// <summary>
        /// Copies the message and inner exception of ex, not ex itself, so the inner chain starts
        /// one level below ex. The other values take the critical defaults.
        /// </summary>
        public AppException(Exception ex)
          : base(ex.Message, ex.InnerException)
        {
            IdEvent = 0;
            Severity = 16;
            SeverityState = 0;
            Type = ExceptionTypeEnum.Critical;
        }

        public AppException(string msg, int id, int severity, int severityState, ExceptionTypeEnum type, Exception innerException)
          : base(msg, innerException)
        {
            IdEvent = id;
            Severity = severity;
            SeverityState = severityState;
            Type = type;
        }

        /// <summary>
        /// Appends each nested message on its own line, so A with inner B, whose inner is C, gives
        /// A, B and C.
        /// </summary>
        public string GetAllMessages()
        {
            string msg = Message;
            if (InnerException != null)
                msg = GetInnerExceptionMessage(InnerException, msg);
            return msg;
        }

        private static string GetInnerExceptionMessage(Exception ex, string message)
        {
            message += Environment.NewLine + ex.Message;
            if (ex.InnerException != null)
                message = GetInnerExceptionMessage(ex.InnerException, message);

            return message;
        }

        /// <summary>
        /// Null gives null, and an existing AppException is returned as the same object, so only
        /// other exception types get wrapped.
        /// </summary>
        public static AppException CreateAppException(Exception ex)
        {
            if (ex == null)
                return null;
            if (ex is AppException)
                return (AppException)ex;
            return new AppException(ex);
        }

        /// <summary>
        /// Joins one message per non-null entry with line breaks, using full inner chains when
        /// includeInternal is set. Returns null when nothing is collected, else a new critical
        /// exception with id 0 and no inner exception.
        /// </summary>
        public static AppException AppExceptionFromList(List<AppException> aExList, bool includeInternal)
        {
            if (aExList == null || aExList.Count == 0)
                return null;
            StringBuilder aExMsg = new StringBuilder(1024);
            foreach (AppException aEx in aExList)
            {
                if (aEx != null)
                {
                    if (aExMsg.Length > 0) aExMsg.AppendLine();
                    if (includeInternal)
                        aExMsg.Append(aEx.GetAllMessages());
                    else
                        aExMsg.Append(aEx.Message);
                }
            }
            if (aExMsg.Length == 0)
                return null;
            return new AppException(aExMsg.ToString());
        }
    }
}
