using UnityEngine;

namespace PriveLio.Diagnostics
{
	/// <summary>
	/// A failed assert is logged and the code goes on.
	/// </summary>
	public static class Debugger
	{
		public static void Assert(bool condition)
		{
			Assert(condition, string.Empty);
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
			{
				Debug.Log("Assert failed : " + message);
			}
		}
	}
}
