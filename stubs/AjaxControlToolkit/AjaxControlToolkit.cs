// Stand-in for AjaxControlToolkit (not served by the package registries here): the five
// extenders that the challan page declares, with just the properties its markup sets.
// ListSearchExtender, CalendarExtender and RoundedCornersExtender render nothing.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public abstract class ExtenderControlBase : Control
    {
        public string TargetControlID { get; set; }

        protected string ClientIdOf(string id)
        {
            return NamingContainer.FindControl(id).ClientID;
        }

        protected void RenderScript(HtmlTextWriter writer, string body)
        {
            writer.Write("<script type=\"text/javascript\">window.addEventListener('load',function(){" + body + "});</script>");
        }
    }

    public class ListSearchExtender : ExtenderControlBase { }

    public class CalendarExtender : ExtenderControlBase { }

    public class RoundedCornersExtender : ExtenderControlBase { }

    /// <summary>Keeps only digits in its target text box.</summary>
    public class FilteredTextBoxExtender : ExtenderControlBase
    {
        protected override void Render(HtmlTextWriter writer)
        {
            RenderScript(writer, "var t=document.getElementById('" + ClientIdOf(TargetControlID) + "');"
                + "t.addEventListener('input',function(){t.value=t.value.replace(/\\D/g,'');});");
        }
    }

    /// <summary>Hides its popup panel until the target is clicked; the cancel control hides it again.</summary>
    public class ModalPopupExtender : ExtenderControlBase
    {
        public string PopupControlID { get; set; }
        public string CancelControlID { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderScript(writer, "var p=document.getElementById('" + ClientIdOf(PopupControlID) + "');p.style.display='none';"
                + "document.getElementById('" + ClientIdOf(TargetControlID) + "').onclick=function(){p.style.display='block';return false;};"
                + "document.getElementById('" + ClientIdOf(CancelControlID) + "').onclick=function(){p.style.display='none';return false;};");
        }
    }
}
