/*
 * Carries a staff record with personal, employment and salary fields plus the LoginId and UserName
 * of the linked login, all serialized under their field names.
 */
using System;
using System.Runtime.Serialization;
namespace Core.Contract.DataContract
{
    [DataContract]
    public class RelaxStaffDataContract
    {
        [DataMember]
        public long Id;

        /// <summary>
        /// Declared with System.String, the same type as string elsewhere.
        /// </summary>
        [DataMember]
        public String Name;

        [DataMember]
        public String Image;

        [DataMember]
        public int Gender;

        [DataMember]
        public DateTime Birthday;

        /// <summary>
        /// An int, so values outside the Int32 range or with leading zeros cannot be kept here.
        /// </summary>
        [DataMember]
        public int Identification;

        [DataMember]
        public String Tel;

        [DataMember]
        public String Degree;

        [DataMember]
        public String Ministry;

        [DataMember]
        public double SalaryRatio;

        [DataMember]
        public double Salary;

        [DataMember]
        public double Allowance;

        [DataMember]
        public String Hometown;

        [DataMember]
        public DateTime DateBegin;

        [DataMember]
        public DateTime DateEnd;

        [DataMember]
        public String Email;

        [DataMember]
        public int Active;

        [DataMember]
        public long LoginId;

        [DataMember]
        public String UserName;

    }
}
