using System;
using System.Web.UI;

/// <summary>Base of the site's pages: each page does its loading in PageLoad.</summary>
public abstract class BasePage : Page
{
    protected override void OnInit(EventArgs e)
    {
        // The page that Server.Transfer runs is the latest one of the request.
        Context.Items["BasePage"] = this;
        base.OnInit(e);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        PageLoad(this, e);
    }

    protected abstract void PageLoad(object sender, EventArgs e);

    /// <summary>Renders only the latest page: under Mono a Server.Transfer inside a try/catch can
    /// let the first page go on and render after the page it transferred to.</summary>
    protected override void Render(HtmlTextWriter writer)
    {
        if (Context.Items["BasePage"] == this) base.Render(writer);
    }
}
