/*
 * Builds a tabbed detail view with an optional 基本信息 tab backed by a DataControl over the key-value
 * data, followed by one ImageControl tab per attachment. Each control is cached in a dictionary
 * under its header. TabHeaders keeps the headers in creation order and Current names the selected
 * one. Each change of Current looks up that header's cached control and publishes it as
 * CurrentPage, so switching tabs never reloads an image.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using TORVIVO.Framework;
using System.Collections.ObjectModel;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// ViewDetailPageModel
    /// </summary>
    public class ViewDetailPageModel : WpfPageModel
    {
        private string _PageTitle;
        public string PageTitle
        {
            get => _PageTitle;
            set
            {
                if (string.Equals(_PageTitle, value, StringComparison.Ordinal)) return;
                _PageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }

        public ViewDetailPageModel(string title, Dictionary<string, string> datas, IEnumerable<QYK附件> list)
        {
            this.PageTitle = title;

            // A null or empty dictionary produces no 基本信息 tab.
            if (datas != null && datas.Count > 0)
            {
                TabHeaders.Add("基本信息");
                if (!caches.ContainsKey("基本信息")) caches.Add("基本信息", new DataControl(datas));
            }
            foreach (var item in list)
            {
                var header = item.材料名称;
                // Attachments sharing a 材料名称 get a numbered header so each one keeps its own tab.
                for (int n = 2; caches.ContainsKey(header); n++) header = item.材料名称 + "(" + n + ")";
                // For example, three attachments all named A give A, A(2) and A(3): the third
                // tries A, then A(2), finds both taken, and stops at A(3). An attachment named
                // 基本信息 becomes 基本信息(2) when that tab exists.
                TabHeaders.Add(header);
                caches.Add(header, new ImageControl(item.获取地址));
            }

            // At least one tab must exist at this point, and the first header becomes the selected
            // tab.
            Current = TabHeaders[0];
            // Called directly so that CurrentPage is filled during construction as well as on
            // later changes of Current.
            LoadCurrentPage();
        }

        private Dictionary<string, UserControl> caches = new Dictionary<string, UserControl>();

        private void LoadCurrentPage()
        {
            if (Current != null)
            {
                // Current must be one of the headers in caches, and any other string throws
                // KeyNotFoundException.
                CurrentPage = caches[Current];
            }
        }

        /// <summary>
        /// 重写OnPropertyChanged函数，可根据需求筛选要处理的绑定
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Current))
            {
                LoadCurrentPage();
            }
        }

        public override int SumErrorCount()
        {
            return 0;
        }

        private UserControl _CurrentPage;
        public UserControl CurrentPage
        {
            get => _CurrentPage;
            set
            {
                if (object.Equals(_CurrentPage, value)) return;
                _CurrentPage = value;
                RaisePropertyChanged(nameof(CurrentPage));
            }
        }

        private string _Current;
        public string Current
        {
            get => _Current;
            set
            {
                if (string.Equals(_Current, value, StringComparison.Ordinal)) return;
                _Current = value;
                RaisePropertyChanged(nameof(Current));
            }
        }

        private ObservableCollection<string> _TabHeaders = new ObservableCollection<string>();
        public ObservableCollection<string> TabHeaders
        {
            get => _TabHeaders;
            set
            {
                if (object.Equals(_TabHeaders, value)) return;
                _TabHeaders = value;
                RaisePropertyChanged(nameof(TabHeaders));
            }
        }
    }
}
