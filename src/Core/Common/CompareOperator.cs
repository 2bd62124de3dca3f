/*
 * Holds SQL comparison keywords and operator symbols as string constants, named by short codes.
 */
namespace Core.Common
{
    public class CompareOperator
    {
        public const string BT = "BETWEEN";
        public const string EQ = "=";
        public const string GT = ">";
        public const string GT_OR_EQ = ">=";
        public const string IN = "IN";
        public const string LIKE = "LIKE";
        public const string LT = "<";
        public const string LT_OR_EQ = "<=";
        public const string NOT_EQ = "<>";
    }
}
