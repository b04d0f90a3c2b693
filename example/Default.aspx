<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Register Assembly="ZentaRia" Namespace="ZentaRia.Component" TagPrefix="zr" %>
<script runat="server">
    // 每页变化时：设置记录总数并绑定当前页数据
    protected void Pager_PageChanging(object sender, EventArgs e)
    {
        DataTable table = new DataTable();
        table.Columns.Add("Id", typeof(int));
        table.Columns.Add("Name", typeof(string));
        for (int i = 1; i <= 57; i++)
        {
            table.Rows.Add(i, "Row " + i);
        }
        Pager.RecordCount = table.Rows.Count;
        Rows.DataSource = ZentaRia.Paging.GetPagingData(table, Pager.PageIndex, Pager.PageSize);
        Rows.DataBind();
    }
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>ZentaRia example</title></head>
<body>
    <table>
        <asp:Repeater ID="Rows" runat="server">
            <ItemTemplate><tr><td><%# Eval("Id") %></td><td><%# Eval("Name") %></td></tr></ItemTemplate>
        </asp:Repeater>
    </table>
    <zr:PagingControl ID="Pager" runat="server" OnPageChanging="Pager_PageChanging" />
</body>
</html>
