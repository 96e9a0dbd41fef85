<%@ Control Language="C#" Inherits="PortalParceiro.Web.UserControls.Navigation" %>
<ul class="navegacao">
    <li><a href="/Home">Início</a></li>
    <li><a href="/Vendas">Consulta de Vendas</a></li>
    <li><a href="/Boletos">Consulta de Boletos</a></li>
    <li><a href="/AlterarSenha">Alterar Senha</a></li>
    <li><a href="/Login">Sair</a></li>
</ul>
