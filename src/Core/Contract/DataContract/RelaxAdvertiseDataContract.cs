/*
 * Defines a serializable transfer shape for an advertisement record: every public field marked
 * DataMember is written and read by the data contract serializer under its own field name.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxAdvertiseDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Name;

        [DataMember]
        public string Image;

        [DataMember]
        public string Link;

        [DataMember]
        public string Target;

        /// <summary>
        /// Serialized under this exact name, so renaming the field changes the wire contract.
        /// </summary>
        [DataMember]
        public string Decription;

        [DataMember]
        public long Ord;
        
        [DataMember]
        public int Active;

        [DataMember]
        public int Type;

        [DataMember]
        public double Price;

        [DataMember]
        public DateTime FromDate;

        [DataMember]
        public DateTime ToDate;

        [DataMember]
        public long Languagecode;
        
    }
}
