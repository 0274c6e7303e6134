/*
 * Describes one enabled WASAPI input device found by the enumeration.
 */
using System;

namespace LanbeRix.Streaming
{
	public class InputDeviceInfo
	{
		public string Name { get; set; }
		/// <summary>
		/// Position in the WASAPI device array, used as the device number.
		/// </summary>
		public int Index { get; set; }
		public string Id { get; set; }
		public bool IsLoopback { get; set; }
	}
}
