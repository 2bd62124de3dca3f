/*
 * Describes a menu entry for serialization, pointing at a category through CategoryId and at a
 * destination through Link and Target.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxMenuDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Name;

        [DataMember]
        public string Tag;

        [DataMember]
        public string Keyword;

        [DataMember]
        public string Decription;

        /// <summary>
        /// Parent is a string, not a long id like CategoryId, so whatever form it holds is passed
        /// through unchanged.
        /// </summary>
        [DataMember]
        public string Parent;

        [DataMember]
        public long CategoryId;

        [DataMember]
        public int Type;

        [DataMember]
        public string Link;

        [DataMember]
        public string Target;

        [DataMember]
        public long Ord;
        
        [DataMember]
        public int Active;

        [DataMember]
        public long Languagecode;

        
    }
}
