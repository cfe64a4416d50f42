// Stand-in for the browser's HTML document interop (the MSHTML COM types of the Windows web
// browser): only the members the IDS palette calls on the page its WebBrowser shows.
namespace MSHTML
{
    public interface HTMLDocument
    {
        IHTMLElement getElementById(string v);
    }

    public interface IHTMLElement
    {
        string id { get; }
        string tagName { get; }
        string innerText { set; }
        IHTMLElement parentElement { get; }
        void scrollIntoView(object varargStart);
    }

    public interface IHTMLEventObj
    {
        IHTMLElement srcElement { get; }
    }

    public delegate bool HTMLDocumentEvents2_onclickEventHandler(IHTMLEventObj pEvtObj);

    // The document's events: a click on the page.
    public interface HTMLDocumentEvents2_Event
    {
        event HTMLDocumentEvents2_onclickEventHandler onclick;
    }
}
