using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace SanDoCarWebInterface
{
    public partial class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// All application and session hooks are empty, so nothing runs at startup, on unhandled
        /// errors, or when a session starts or ends.
        /// </summary>
        void Application_Start(object sender, EventArgs e)
        {
            
        }

        void Application_End(object sender, EventArgs e)
        {
            //  Code that runs on application shutdown

        }

        void Application_Error(object sender, EventArgs e)
        {
         
        }

        void Session_Start(object sender, EventArgs e)
        {
            // Code that runs when a new session is started

        }

        void Session_End(object sender, EventArgs e)
        {

        }
    }
}
