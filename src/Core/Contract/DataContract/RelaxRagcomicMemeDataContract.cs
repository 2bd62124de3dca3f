/*
 * Holds an image entry with Active and Type as int fields, serialized by the data contract
 * serializer.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxRagcomicMemeDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Image;
        
        [DataMember]
        public int Active;

        [DataMember]
        public int Type;

        
    }
}
