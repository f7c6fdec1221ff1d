namespace ASP
{
    /// <summary>The site's application class, named in Global.asax; the pages cast to it.</summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
