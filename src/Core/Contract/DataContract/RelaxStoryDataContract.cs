/*
 * Carries a story record with its category, user and counter fields, serialized by the data
 * contract serializer under each field's name.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxStoryDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Name;

        [DataMember]
        public string Tag;

        [DataMember]
        public string Detail;

        [DataMember]
        public string Keyword;

        [DataMember]
        public string Decription;

        [DataMember]
        public string Image;

        [DataMember]
        public DateTime Date;

        [DataMember]
        public long Priority;

        [DataMember]
        public long CategoryId;

        /// <summary>
        /// CategoryName travels beside CategoryId; the serializer does not check that the two
        /// agree.
        /// </summary>
        [DataMember]
        public string CategoryName;

        [DataMember]
        public int IsDefault;
        
        [DataMember]
        public int Active;

        /// <summary>
        /// A long counter that defaults to 0 when not set.
        /// </summary>
        [DataMember]
        public long View;

        [DataMember]
        public string UserName;

        [DataMember]
        public long Userid;

        [DataMember]
        public long Languagecode;

        [DataMember]
        public long UserBrower;

        [DataMember]
        public int Report;

        
    }
}
