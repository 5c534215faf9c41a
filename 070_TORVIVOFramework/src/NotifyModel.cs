using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace TORVIVO.Framework
{
    /// <summary>
    /// Base of every model that tells bound views about changed properties.
    /// RaisePropertyChanged raises PropertyChanged and passes the change to OnPropertyChanged,
    /// which subclasses override to react to their own changes (select-all cascades ...).
    /// </summary>
    public abstract class NotifyModel : INotifyPropertyChanged
    {
        /// <summary>Models published to the HTML pages under a data-source id (JsTemplateAdapter.jsDoMethod).</summary>
        public static Dictionary<string, NotifyModel> _Caches = new Dictionary<string, NotifyModel>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var e = new PropertyChangedEventArgs(propertyName);
            OnPropertyChanged(this, e);
            PropertyChanged?.Invoke(this, e);
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as MemberExpression;
            if (body == null && property.Body is UnaryExpression unary)
                body = unary.Operand as MemberExpression;
            RaisePropertyChanged(body?.Member.Name);
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
