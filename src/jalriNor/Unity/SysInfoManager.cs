using UnityEngine;

namespace jalriNor.Unity
{
	/// <summary>
	/// Rates the device by its processor count and memory (MB).
	/// </summary>
	public static class SysInfoManager
	{
		public static bool IsSysLevelHigh
		{
			get
			{
				return SystemInfo.processorCount >= 2 && SystemInfo.systemMemorySize >= 1024;
			}
		}

		public static bool IsSysLevelHighOrMid
		{
			get
			{
				return SystemInfo.processorCount >= 2 || SystemInfo.systemMemorySize >= 512;
			}
		}
	}
}
