// The UI libraries' ListControl and ToolBar share their names with System.Windows.Forms types that the same
// files import; in this suite those names always mean the libraries' controls (see stubs/, README "Stand-ins").
global using ListControl = BinaryComponents.SuperList.ListControl;
global using ToolBar = ActiproSoftware.UIStudio.Bar.ToolBar;
