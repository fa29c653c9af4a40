-- Loads the app's Lua controllers; the C# side calls their functions through Util.CallMethod.
require "CtrlManager"
require "Game"
require "CommonCtrl"
require "NormalCtrl"
require "ToolsCtrl"
