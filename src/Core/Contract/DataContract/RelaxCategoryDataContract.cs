/*
 * Carries a category record across a service boundary; only the fields marked DataMember are
 * serialized, each under its declared field name.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxCategoryDataContract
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
        /// Declared long, unlike the int Type fields of the sibling contracts.
        /// </summary>
        [DataMember]
        public long Type;

        [DataMember]
        public long Languagecode;

        [DataMember]
        public long Ord;
        
        [DataMember]
        public int Active;

        
    }
}
