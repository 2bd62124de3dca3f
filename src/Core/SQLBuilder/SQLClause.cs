/*
 * Turns a key, operator and value into one condition string with quoted strings and date literals.
 */
using System;

namespace Core.SQLBuilder
{
    public class SQLClause
    {
        private string key;
        private string op;
        private Object val;

        public SQLClause(String key, Object val, String op)
        {
            this.key = key;
            this.val = val;
            this.op = op;
        }
        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        public Object Val
        {
            get { return val; }
            set { val = value; }
        }
        public string Op
        {
            get { return op; }
            set { op = value; }
        }
        public String ToSQL()
        {
            // Works on a copy, so the stored value stays as given and every call builds the same literal.
            Object sqlVal = val;
            // A null value throws here, since GetType is called on it.
            if (sqlVal.GetType() == typeof(DateTime))
            {
                DateTime time = (DateTime)sqlVal;
                // Time of day is dropped; only the date part is kept.
                sqlVal = "DATETIME'" + time.ToString("yyyy-MM-dd 00:00:00") + "'";
            }
            else if (sqlVal.GetType() == typeof(String))
            {
                // Exact, case-sensitive match: only the operator LIKE wraps the value in percent
                // signs.
                if (op == "LIKE")
                {
                    sqlVal = "%" + sqlVal + "%";
                }
                // Doubling single quotes keeps them inside the literal: LIKE with it's gives
                // '%it''s%'.
                sqlVal = "'" + ((String)sqlVal).Replace("'", "''") + "'";
            }
            return String.Format("{0} {1} {2}", key, op, sqlVal);
        }
    }
}
