// The part's models and views build on the company library's base types (BRIRALINModel, QYK附件,
// G7BRIRALINCollection<T>) from TORVIVO.CompanyPkg (047), which its files use without importing it.
global using TORVIVO.CompanyPkg;
