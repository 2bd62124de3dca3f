/*
 * Represents a member profile for serialization, with the same profile fields that
 * RelaxLoginsDataContract repeats next to its login data.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxMemberDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Name;

        /// <summary>
        /// Non-nullable, so an unknown birthday can only travel as the default DateTime value.
        /// </summary>
        [DataMember]
        public DateTime Birthday;

        [DataMember]
        public int Gender;

        [DataMember]
        public string Hometown;

        [DataMember]
        public string Degree;

        [DataMember]
        public string Email;

        [DataMember]
        public string Tel;

        [DataMember]
        public string Image;

        [DataMember]
        public int Active;


    }
}
