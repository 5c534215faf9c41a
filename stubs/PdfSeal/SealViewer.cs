// Stand-in for the window part of the e-seal ActiveX controls: shows which PDF is open and how many seals it holds,
// keeps the toolbar state, and lets the user stamp the key's first seal by clicking page 1 while signing is on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PdfSeal
{
    public class SealViewer : Control, ISupportInitialize
    {
        protected readonly SealDocument Document = new SealDocument();
        private readonly Dictionary<int, bool> buttons = new Dictionary<int, bool>();
        /// <summary>The PIN last verified on the key; stamping without a password uses it.</summary>
        protected string VerifiedPin;

        /// <summary>The designer's saved control state (an ActiveX OcxState); nothing to restore here.</summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The toolbar button that turns interactive signing on.</summary>
        protected virtual int SignButton { get { return 33; } }

        protected void SetButton(int id, bool shown) { buttons[id] = shown; Invalidate(); }

        public bool IsSigning { get { bool shown; return buttons.TryGetValue(SignButton, out shown) && shown; } }

        protected int VerifyPin(string pin)
        {
            var result = SealKey.VerifyPin(pin);
            if (result == 0) VerifiedPin = pin;
            return result;
        }

        protected bool OpenDocument(string path)
        {
            var done = Document.Open(path);
            Invalidate();
            return done;
        }

        protected void CloseDocument()
        {
            Document.Close();
            Invalidate();
        }

        protected int Stamp(int page, float left, float top, int index, string password)
        {
            var result = Document.Stamp(page, left, top, index, string.IsNullOrEmpty(password) ? VerifiedPin : password);
            Invalidate();
            if (result == 0) OnSigned();
            return result;
        }

        /// <summary>Raises the control's after-sign event.</summary>
        protected virtual void OnSigned() { }

        /// <summary>The list of the key's seals as (index, name, base64 picture).</summary>
        protected static List<Tuple<int, string, string>> KeySeals()
        {
            var list = new List<Tuple<int, string, string>>();
            var key = SealKey.Current;
            if (key != null)
                for (int i = 0; i < key.seals.Count; i++) list.Add(Tuple.Create(i, key.seals[i].name, key.seals[i].image));
            return list;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // A click on the page while signing stamps the key's first seal there (screen pixels at 96 dpi to points); the
            // user is taken to type the key's PIN when the control asks for it.
            var key = SealKey.Current;
            if (IsSigning && Document.IsOpen && key != null) Stamp(1, e.X * 72f / 96, e.Y * 72f / 96, 0, key.pin);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var text = Document.IsOpen ? $"{Document.FilePath}  印章：{Document.SealCount}" : "";
            TextRenderer.DrawText(e.Graphics, text, Font, new Point(4, 4), ForeColor);
        }
    }
}
