<%@ Page Language="C#" Inherits="PortalParceiro.SessaoExpirada" %>
<!DOCTYPE html>
<html>
<head><title>Sessão expirada</title></head>
<body>
    <form id="form1" runat="server">
        <p>Sua sessão expirou. <a href="/Login">Entrar novamente</a></p>
    </form>
</body>
</html>
