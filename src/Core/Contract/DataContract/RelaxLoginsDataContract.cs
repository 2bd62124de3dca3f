/*
 * Carries a login account together with member and staff identifiers and names plus personal
 * profile fields, all serialized under their field names.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxLoginsDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string UserName;

        [DataMember]
        public string Password;

        /// <summary>
        /// MemberId and StaffId are plain long values, so an absent link arrives as 0 rather than
        /// null.
        /// </summary>
        [DataMember]
        public long MemberId;

        [DataMember]
        public string MemberName;

        [DataMember]
        public long StaffId;

        [DataMember]
        public string StaffName;

        [DataMember]
        public int Active;

        [DataMember]
        public DateTime Birthday;

        [DataMember]
        public int Gender;

        [DataMember]
        public int Role;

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

        
    }
}
