/*
 * Carries a language record as plain public fields for data contract serialization, with no logic
 * of its own.
 */
using System;
using System.Runtime.Serialization;

namespace www.Core.Contract.DataContract
{
    [DataContract]
    public class RelaxLanguageDataContract
    {
        [DataMember]
        public long Id;

        [DataMember]
        public string Name;

        [DataMember]
        public string ShortName;

        [DataMember]
        public string Image;

        /// <summary>
        /// Stored as int, not bool; this class enforces no range.
        /// </summary>
        [DataMember]
        public int IsDefault;
        
        [DataMember]
        public int Active;

        [DataMember]
        public int Type;

        [DataMember]
        public string ClickUrl;

        
    }
}
