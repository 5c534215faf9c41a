/*
 * A navigation item the UI can bind to, with a header, an icon, an enabled flag and a command. The
 * enabled flag can be recomputed from a predicate.
 */
using TORVIVO.Framework;
using System;
using System.Windows.Input;

namespace TORVIVO.Viewer
{
    public class NavTool : NotifyModel
    {
        /// <summary>
        /// Each setter returns early when the value is unchanged, so PropertyChanged fires only on
        /// a real change. Strings are compared ordinally, delegates and commands with
        /// Object.Equals.
        /// </summary>
        public string Header { get { return header; } set { if (string.Equals(header, value, StringComparison.Ordinal)) return; header = value; RaisePropertyChanged("Header"); } } string header;
        public string IcoImage { get { return icoImage; } set { if (string.Equals(icoImage, value, StringComparison.Ordinal)) return; icoImage = value; RaisePropertyChanged("IcoImage"); } } string icoImage;
        public bool Enabled { get { return enabled; } set { if (enabled == value) return; enabled = value; RaisePropertyChanged("Enabled"); } } bool enabled = true;
        public Func<NavTool, bool> EnabledExpr { get { return enabledExpr; } set { if (Object.Equals(enabledExpr, value)) return; enabledExpr = value; RaisePropertyChanged("EnabledExpr"); } } Func<NavTool, bool> enabledExpr;
        public ICommand Command { get { return command; } set { if (Object.Equals(command, value)) return; command = value; RaisePropertyChanged("Command"); } } ICommand command;
        public NavTool(String header)
        {
            Header = header;
        }
        /// <summary>
        /// Enabled is not refreshed automatically; callers must invoke this. When EnabledExpr is
        /// null, Enabled keeps its last value, which starts as true.
        /// </summary>
        public void UpdateEnabled()
        {
            if (EnabledExpr != null)
            {
                Enabled = EnabledExpr(this);
            }
        }
    }
}
