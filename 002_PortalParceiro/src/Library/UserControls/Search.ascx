<%@ Control Language="C#" Inherits="PortalParceiro.Library.UserControls.Search" %>
<input type="search" placeholder="Pesquisar" />
