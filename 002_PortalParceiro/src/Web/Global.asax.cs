using DevExpress.Web;
using Microsoft.AspNet.WebFormsDependencyInjection;
using Microsoft.AspNet.WebFormsDependencyInjection.Unity;
using PortalParceiro.Configuration;
using System;
using System.Web;
using System.Web.Routing;

namespace PortalParceiro.Web
{
    public class Global_asax : HttpApplication
    {
        void Application_Start(object sender, EventArgs e)
        {
            // Errors from DevExpress callbacks go to the same handler as ordinary unhandled
            // errors.
            ASPxWebControl.CallbackError += Application_Error;
            RouterConfig.RegisterRoutes(RouteTable.Routes);
            // Must run at startup, before any page is created, because pages such as ConBoleto
            // take constructor parameters that the Unity container resolves.
            DependencyConfig.Register(this.AddUnity());
            // One-time static setup for the XtraReports web document viewer.
            DevExpress.XtraReports.Web.ASPxWebDocumentViewer.StaticInitialize();
        }

        void Application_End(object sender, EventArgs e)
        {
            // Code that runs on application shutdown

        }

        void Application_Error(object sender, EventArgs e)
        {
            // A redirect already set (as SessionsRep.GetSession sets for an expired session) is
            // not an error, though a page catches its thread abort and throws a new exception.
            if (Response.IsRequestBeingRedirected)
                Server.ClearError();
        }

        void Session_Start(object sender, EventArgs e)
        {
            // Code that runs when a new session is started
        }

        void Session_End(object sender, EventArgs e)
        {
            // Code that runs when a session ends. 
            // Note: The Session_End event is raised only when the sessionstate mode
            // is set to InProc in the Web.config file. If session mode is set to StateServer 
            // or SQLServer, the event is not raised.

        }

    }
}
