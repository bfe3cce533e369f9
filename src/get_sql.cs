/*
 * Keeps one string in a static field, so every caller in the process reads and replaces the same
 * value.
 */
namespace Mitavel.Zenderel.PMR
{
    public class get_sql
    {
        private static string _GetSql;
        public get_sql()
        {

        }

        public static string GetSql
        {
            get { return _GetSql; }
            set { _GetSql = value; }
        }

    }
}
