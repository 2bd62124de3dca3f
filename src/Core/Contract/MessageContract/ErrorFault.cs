/*
 * Packages an error code and message for serialization.
 */
using System.Runtime.Serialization;

namespace Core.Contract.MessageContract
{
    [DataContract]
    public class ErrorFault
    {
        /// <summary>
        /// Argument order is code then message, opposite to how the properties are declared.
        /// </summary>
        public ErrorFault(string erroCode, string message)
        {
            Message = message;
            Code = erroCode;
        }
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Code { get; set; }
    }
}
