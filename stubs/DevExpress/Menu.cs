// Stand-in for the DevExpress menu (see Editores.cs): a list of links, each posting back its
// item's name to raise ItemClick; an item with a template shows the template instead.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
  public class MenuItemTemplateContainer : Control, INamingContainer
  {
  }

  [ParseChildren(true)]
  public class MenuItem
  {
    public MenuItem()
    {
      Visible = true;
    }

    public string Name { get; set; }

    public string Text { get; set; }

    public bool Visible { get; set; }

    [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(MenuItemTemplateContainer))]
    public ITemplate Template { get; set; }

    internal MenuItemTemplateContainer Container { get; set; }

    public Control FindControl(string id)
    {
      return Container == null ? null : Container.FindControl(id);
    }
  }

  public class MenuItemCollection : List<MenuItem>
  {
    public MenuItem FindByName(string name)
    {
      return Find(item => item.Name == name);
    }
  }

  public class MenuItemEventArgs : EventArgs
  {
    public MenuItemEventArgs(MenuItem item)
    {
      Item = item;
    }

    public MenuItem Item { get; private set; }
  }

  public delegate void MenuItemEventHandler(object source, MenuItemEventArgs e);

  [ParseChildren(true), PersistChildren(false)]
  public class ASPxMenu : WebControl, IPostBackEventHandler
  {
    private readonly MenuItemCollection items = new MenuItemCollection();

    public ASPxMenu() : base(HtmlTextWriterTag.Ul)
    {
    }

    public event MenuItemEventHandler ItemClick;

    [PersistenceMode(PersistenceMode.InnerProperty)]
    public MenuItemCollection Items
    {
      get { return items; }
    }

    protected override void CreateChildControls()
    {
      foreach (MenuItem item in items)
      {
        if (item.Template != null)
        {
          item.Container = new MenuItemTemplateContainer();
          item.Template.InstantiateIn(item.Container);
          Controls.Add(item.Container);
        }
      }
    }

    protected override void OnInit(EventArgs e)
    {
      EnsureChildControls();
      base.OnInit(e);
    }

    protected override void RenderContents(HtmlTextWriter writer)
    {
      foreach (MenuItem item in items)
      {
        if (!item.Visible)
          continue;

        writer.RenderBeginTag(HtmlTextWriterTag.Li);
        if (item.Container != null)
          item.Container.RenderControl(writer);
        else
        {
          writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, item.Name));
          writer.RenderBeginTag(HtmlTextWriterTag.A);
          writer.WriteEncodedText(item.Text ?? item.Name);
          writer.RenderEndTag();
        }
        writer.RenderEndTag();
      }
    }

    public void RaisePostBackEvent(string eventArgument)
    {
      MenuItem item = items.FindByName(eventArgument);
      if (item != null && ItemClick != null)
        ItemClick(this, new MenuItemEventArgs(item));
    }
  }
}
