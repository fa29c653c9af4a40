using LuaInterface;

/// <summary>
/// Registers every wrap with the Lua state. Engine types come first, so the app's classes find their base
/// tables when they register.
/// </summary>
public static class LuaBinder
{
	public static void Bind(LuaState L)
	{
		UnityEngine_ObjectWrap.Register(L);
		UnityEngine_GameObjectWrap.Register(L);
		UnityEngine_TransformWrap.Register(L);
		UnityEngine_UI_TextWrap.Register(L);
		AsyncLoadSceneWrap.Register(L);
		BaseWrap.Register(L);
		BindElementTransmitterWrap.Register(L);
		DataInfoWrap.Register(L);
		GameDataWrap.Register(L);
		MyGameManagerWrap.Register(L);
		ProcessManagerWrap.Register(L);
		ProcessTypeWrap.Register(L);
		TransmitterWrap.Register(L);
		TransmitterLiteWrap.Register(L);
		UIDragWrap.Register(L);
		UITagUpdateWrap.Register(L);
		UIToolArrowWrap.Register(L);
		UIToolFrameWrap.Register(L);
	}
}
