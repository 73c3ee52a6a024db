// Stand-in for the hospital's sign-in, which is not part of this project: GET signin.axd?hocode=H1
// puts the hospital code into Session["Hocode"], as the real sign-in does, and checks nothing.
using System.Web;
using System.Web.SessionState;

public class SignInHandler : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        context.Session["Hocode"] = context.Request.QueryString["hocode"];
        context.Response.ContentType = "text/plain";
        context.Response.Write("Hocode=" + context.Session["Hocode"]);
    }
}
