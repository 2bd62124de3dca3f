/*
 * Describes a type entry with name, tag, language code and ordering fields, each public field
 * serialized under its declared name.
 */
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxTypeDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Name;

        [DataMember]
        public string Tag;


        [DataMember]
        public string Decription;

        [DataMember]
        public long Languagecode;

        [DataMember]
        public int Active;

        [DataMember]
        public long Ord;

    }
}
