/*
 * Cuts one page of rows out of a DataTable by copying them into a new table with the same schema;
 * in edge cases it returns the source table itself or null.
 */
using System.Data;

namespace ZentaRia
{

    /// <summary>
    /// 分页类
    /// </summary>

    public class Paging
    {

        /// <summary>
        /// 从整个数据中指定页数据table
        /// </summary>
        /// <param name="dataSource">数据源</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="pageSize">数据集的每页记录数</param>
        /// <returns>返回结果DataTable（数据集的子集）</returns>
        public static DataTable GetPagingData(DataTable dataSource, int pageIndex, int pageSize)
        {
            // A page index or size of zero or less throws before the source is even checked.
            if (!(pageIndex > 0 && pageSize > 0))
            {
                throw new System.IndexOutOfRangeException("参数超出数组范围!");
            }
            if (dataSource == null || dataSource.Rows.Count == 0)
            {
                return null;
            }
            // A page that starts at or past the last row returns null rather than an empty table:
            // with 25 rows at 10 per page, page 4 would start at row 30.
            if ((pageIndex - 1) * pageSize >= dataSource.Rows.Count)
            {
                return null;
            }

            if (dataSource.Rows.Count <= pageSize)
            {
                // When all rows fit in one page, the source table itself is returned, not a copy.
                return dataSource;
            }


            //开始位置
            int startRow = pageIndex <= 1 ? 0 : (pageIndex - 1) * pageSize;


            //结束位置
            int endRow = startRow + pageSize;
            // Page 3 of 25 rows at 10 per page gives start 20 and end 30, clamped to 25, so five
            // rows are copied.
            if (endRow > dataSource.Rows.Count)
            {
                endRow = dataSource.Rows.Count;
            }

            // Clone copies the schema without any rows; values are then copied column by column
            // into new rows.
            DataTable dataDestination = dataSource.Clone();
            int columnCount = dataDestination.Columns.Count;
            for (int rowIndex = startRow; rowIndex < endRow; rowIndex++)
            {
                DataRow row = dataDestination.NewRow();
                DataRow rowSource = dataSource.Rows[rowIndex];
                for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    row[columnIndex] = rowSource[columnIndex];
                }
                dataDestination.Rows.Add(row);
            }
            return dataDestination;
        }
    }
}
