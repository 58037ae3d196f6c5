using System.Collections.Generic;

namespace TorroRel.Dax
{
    /// <summary>
    /// Построитель Dax-запросов к таблицам Selnonix
    /// </summary>
    public class DaxQueryTableBuilder
    {
        private string _tableName;
        private List<string> _measures;
        private List<string> _filters;

        /// <summary>
        /// Конструктор построителя
        /// </summary>
        public DaxQueryTableBuilder(string tableName)
        {
            _tableName = tableName;
            _measures = new List<string>();
            _filters = new List<string>();
        }

        /// <summary>
        /// По заданному количеству строк
        /// </summary>
        /// <param name="countRow"></param>
        /// <returns></returns>
        public string TopnSkip(int countRow)
        {
            // Skips 0 rows, so this returns the first countRow rows. For countRow 100 and table
            // Sales it gives EVALUATE TOPNSKIP(100,0,'Sales').
            return $"EVALUATE TOPNSKIP({countRow},0,'{_tableName}')";
        }
    }
}
