/*
 * Collects SQLClause conditions and joins them into one where string.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Core.SQLBuilder
{
    public class WhereClause
    {
        protected List<SQLClause> list = new List<SQLClause>();

        public List<SQLClause> List
        {
            get { return list; }
            set { list = value; }
        }

        public void Add(SQLClause clause)
        {
            list.Add(clause);
        }

        public String ToSQL()
        {
            if (list.Count < 1)
            {
                // No clauses gives an empty string, not a bare Where.
                return String.Empty;
            }
            String sql = "Where ";
            // Every clause after the first is joined with OR, never AND; clauses a and b give
            // Where, two spaces, then a OR b.
            for (int i = 0; i < list.Count; i++)
            {
                
                if(i == 0)
                {
                    sql = sql + " " + list[i].ToSQL();
                }
                else
                {
                    sql = sql + " OR " + list[i].ToSQL();
                }
            }
            return sql;
        }
    }
}
