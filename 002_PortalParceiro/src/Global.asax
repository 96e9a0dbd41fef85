<%@ Application Language="C#" Inherits="PortalParceiro.Web.Global_asax" %>
