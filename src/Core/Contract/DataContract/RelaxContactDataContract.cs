/*
 * Holds a contact message record for serialization; every field is public and marked DataMember,
 * so each travels under its field name.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxContactDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Name;

        [DataMember]
        public string Company;

        [DataMember]
        public string Address;

        [DataMember]
        public string Tel;

        [DataMember]
        public string Email;

        [DataMember]
        public string Title;

        [DataMember]
        public string Detail;

        [DataMember]
        public string Decription;

        /// <summary>
        /// A value type, so when unset it is still serialized, carrying the default DateTime value
        /// instead of being left out.
        /// </summary>
        [DataMember]
        public DateTime Date;

        [DataMember]
        public int IsAnswer;

        [DataMember]
        public int Type;

        [DataMember]
        public int Active;


    }
}
