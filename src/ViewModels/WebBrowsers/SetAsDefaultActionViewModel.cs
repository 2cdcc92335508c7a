using VeltaLor.Models.WebBrowsers.Actions;

namespace VeltaLor.ViewModels.WebBrowsers
{
    public class SetAsDefaultActionViewModel : WebBrowserActionViewModel
    {
        public SetAsDefaultActionViewModel(WebBrowserAction action)
            : base(action)
        { }
    }
}
