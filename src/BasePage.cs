using System;

/// <summary>Base of the site's pages: each page does its loading in PageLoad.</summary>
public abstract class BasePage : System.Web.UI.Page
{
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        PageLoad(this, e);
    }

    protected abstract void PageLoad(object sender, EventArgs e);
}
