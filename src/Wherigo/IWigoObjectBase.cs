/*
 * Declares the common contract of Wherigo objects: two removal events, a parent link, removal,
 * validation and Lua export in phases.
 */
using System;

namespace LorroRex.Urwigo.Wherigo
{
  public interface IWigoObjectBase
  {
    event EventHandler Removed;
    event EventHandler Removed2;

    WigoObjectBase Parent { get; }
    
    void Remove();
    
    void Validate(WigoValidationContext context);
    void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context);
  }
}
