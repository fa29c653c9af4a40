using UnityEngine;
using LuaInterface;

/// <summary>
/// Shared static buffer. Readers see the last array assigned, and it is null until first set.
/// </summary>
public static class TestProtol
{
    //if lua call CsBridge.TestProtol.data.Length  like this , must has this attribute.
    [LuaByteBuffer]
    public static byte[] data;
}
