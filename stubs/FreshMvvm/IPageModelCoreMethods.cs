// Stand-in for FreshMvvm's IPageModelCoreMethods: navigation and alerts offered to a page model.
using System.Threading.Tasks;

namespace FreshMvvm
{
    public interface IPageModelCoreMethods
    {
        Task DisplayAlert(string title, string message, string cancel);

        Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel;

        Task PushPageModel<T>(bool animate = true) where T : FreshBasePageModel;

        Task PopPageModel(bool modal = false, bool animate = true);

        Task PopPageModel(object data, bool modal = false, bool animate = true);
    }
}
