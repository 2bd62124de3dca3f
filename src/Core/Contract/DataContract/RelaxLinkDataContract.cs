/*
 * Describes a link entry for the data contract serializer, with Ord and Languagecode as long and
 * Active as int, as in the other Relax contracts.
 */
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxLinkDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Name;

        [DataMember]
        public string Keyword;

        [DataMember]
        public string Decription;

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
