<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.Specialized" %>
<%@ Import Namespace="Dalrazo.B2B.HtmlHelpers" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        var v_datos = new NameValueCollection { { "pedido", "P-7" }, { "nota", "a\"b<c" } };
        DalrazoHelpers.RedirectAndPOST(this, "/Home/Index?origen=redirigir&x=1", v_datos, true);
    }
</script>
