// Stand-in for FreshMvvm's FreshBasePageModel: the base of every page model.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public abstract class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The page this page model is bound to; set by FreshPageModelResolver.
        /// </summary>
        public Page CurrentPage { get; set; }

        public IPageModelCoreMethods CoreMethods { get; set; }

        /// <summary>
        /// The page model that pushed this one; a pop with data hands it back here.
        /// </summary>
        internal FreshBasePageModel PreviousPageModel { get; set; }

        /// <summary>
        /// Name of the navigation container this page model's page lives in.
        /// </summary>
        internal string CurrentNavigationServiceName { get; set; }

        public virtual void Init(object initData)
        {
        }

        public virtual void ReverseInit(object returnedData)
        {
        }

        protected virtual void ViewIsAppearing(object sender, EventArgs e)
        {
        }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e)
        {
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            if (!(property.Body is MemberExpression member))
            {
                throw new ArgumentException("The expression must name a property, as in () => Name.", nameof(property));
            }

            RaisePropertyChanged(member.Member.Name);
        }

        internal void WireEvents(Page page)
        {
            page.Appearing += (sender, e) => ViewIsAppearing(sender, e);
            page.Disappearing += (sender, e) => ViewIsDisappearing(sender, e);
        }
    }
}
