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

        /// <summary>The value of the model's public property of that name; null when it has none.</summary>
        public object this[string propertyName]
        {
            get
            {
                var property = FindProperty(GetType(), propertyName);
                return property == null ? null : property.GetValue(this);
            }
        }

        /// <summary>The public instance property of that name nearest to the type (a `new` member hides its base's).</summary>
        internal static System.Reflection.PropertyInfo FindProperty(Type type, string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            for (var t = type; t != null; t = t.BaseType)
                foreach (var property in t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                    if (property.Name == name && property.GetIndexParameters().Length == 0) return property;
            return null;
        }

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
