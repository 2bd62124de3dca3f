/*
 * Links a member to a menu by their ids and also carries both names, all serialized by field name.
 */
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxMenuMemberDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public long MemberId;

        [DataMember]
        public long MenuId;

        [DataMember]
        public int Active;

        [DataMember]
        public string MenuName;

        [DataMember]
        public string MemberName;

        
    }
}
