/*
 * Tests Paging.GetPagingData, which cuts one page of rows out of a DataTable by page number and
 * page size and keeps the columns.
 */
using System;
using System.Data;
using Xunit;

namespace ZentaRia.Tests
{
    public class PagingTests
    {
        /// <summary>
        /// Ids run from 1 to count, so the Ids on a page show which rows were cut.
        /// </summary>
        private static DataTable Numbers(int count)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            for (int i = 1; i <= count; i++)
            {
                table.Rows.Add(i, "row " + i);
            }
            return table;
        }

        [Fact]
        public void GetPagingData_CutsOnePage()
        {
            DataTable page = Paging.GetPagingData(Numbers(25), 3, 10);

            Assert.Equal(new[] { "Id", "Name" }, new[] { page.Columns[0].ColumnName, page.Columns[1].ColumnName });
            // Page 3 of size 10 over 25 rows covers rows 21 to 30, trimmed to the 5 that exist.
            Assert.Equal(new[] { 21, 22, 23, 24, 25 }, Array.ConvertAll(page.Select(), row => (int)row["Id"]));
            Assert.Equal("row 25", page.Rows[4]["Name"]);
        }

        [Fact]
        public void GetPagingData_Rules()
        {
            DataTable table = Numbers(25);
            // Page and size start at 1. Page 4 begins past row 25 and an empty table has no page,
            // so both give null. One page that holds every row returns the same table instance.
            Assert.Throws<IndexOutOfRangeException>(() => Paging.GetPagingData(table, 0, 10));
            Assert.Throws<IndexOutOfRangeException>(() => Paging.GetPagingData(table, 1, 0));
            Assert.Null(Paging.GetPagingData(table, 4, 10));
            Assert.Null(Paging.GetPagingData(Numbers(0), 1, 10));
            Assert.Same(table, Paging.GetPagingData(table, 1, 25));
        }
    }
}
