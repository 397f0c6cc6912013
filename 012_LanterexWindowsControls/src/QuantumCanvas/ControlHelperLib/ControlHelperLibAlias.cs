// The canvas and screen controls outside the QuantumCanvas namespace name these helpers as
// ControlHelperLib.UIHelper and ControlHelperLib.PositionIndicators.
global using ControlHelperLib = Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib;
