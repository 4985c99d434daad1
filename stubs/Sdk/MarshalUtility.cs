// Stand-in for the store SDK's marshalling helper (MarshalUtility): copies managed byte arrays and
// string dictionaries into unmanaged memory laid out as the bridge's NimbleBridge_Data and
// NimbleBridge_Map structs, and frees them again.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static class MarshalUtility
{
	/// <summary>A NimbleBridge_Data block (length and a copy of the bytes); free it with DisposeDataPtr.</summary>
	public static IntPtr ConvertDataToPtr(byte[] data)
	{
		NimbleBridge_Data block = new NimbleBridge_Data();
		block.length = data != null ? data.Length : 0;
		block.bytes = Marshal.AllocHGlobal(Math.Max(block.length, 1));
		if (block.length > 0) Marshal.Copy(data, 0, block.bytes, block.length);
		IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NimbleBridge_Data)));
		Marshal.StructureToPtr(block, ptr, false);
		return ptr;
	}

	public static void DisposeDataPtr(IntPtr ptr)
	{
		if (ptr == IntPtr.Zero) return;
		NimbleBridge_Data block = (NimbleBridge_Data)Marshal.PtrToStructure(ptr, typeof(NimbleBridge_Data));
		Marshal.FreeHGlobal(block.bytes);
		Marshal.FreeHGlobal(ptr);
	}

	/// <summary>A NimbleBridge_Map block (count and arrays of key and value strings); free it with DisposeMapPtr.</summary>
	public static IntPtr ConvertDictionaryToPtr(Dictionary<string, string> dictionary)
	{
		NimbleBridge_Map map = new NimbleBridge_Map();
		map.length = dictionary != null ? dictionary.Count : 0;
		map.keys = Marshal.AllocHGlobal(Math.Max(map.length, 1) * IntPtr.Size);
		map.values = Marshal.AllocHGlobal(Math.Max(map.length, 1) * IntPtr.Size);
		int i = 0;
		if (dictionary != null)
		{
			foreach (KeyValuePair<string, string> kvp in dictionary)
			{
				Marshal.WriteIntPtr(map.keys, i * IntPtr.Size, Marshal.StringToHGlobalAnsi(kvp.Key));
				Marshal.WriteIntPtr(map.values, i * IntPtr.Size, Marshal.StringToHGlobalAnsi(kvp.Value));
				++i;
			}
		}
		IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NimbleBridge_Map)));
		Marshal.StructureToPtr(map, ptr, false);
		return ptr;
	}

	public static void DisposeMapPtr(IntPtr ptr)
	{
		if (ptr == IntPtr.Zero) return;
		NimbleBridge_Map map = (NimbleBridge_Map)Marshal.PtrToStructure(ptr, typeof(NimbleBridge_Map));
		for (int i = 0; i < map.length; ++i)
		{
			Marshal.FreeHGlobal(Marshal.ReadIntPtr(map.keys, i * IntPtr.Size));
			Marshal.FreeHGlobal(Marshal.ReadIntPtr(map.values, i * IntPtr.Size));
		}
		Marshal.FreeHGlobal(map.keys);
		Marshal.FreeHGlobal(map.values);
		Marshal.FreeHGlobal(ptr);
	}
}
