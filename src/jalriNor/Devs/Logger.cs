/*
 * Sends an exception, with its stack trace, to Unity's log.
 */
using System;
using UnityEngine;

namespace jalriNor.Devs
{
	public static class Logger
	{
		public static void E(Exception e)
		{
			Debug.LogException(e);
		}
	}
}
