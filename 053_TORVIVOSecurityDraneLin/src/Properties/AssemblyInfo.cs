// 055 draws this part's Properties.Resources.扫描成功 over a scanned QR code (the class is internal).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TORVIVO.Security.EvvaTia")]
