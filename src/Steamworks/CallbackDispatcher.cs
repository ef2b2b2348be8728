/*
 * Handles an exception by writing only its message to the console.
 */
using System;
using AOT;

namespace Steamworks {
	public static class CallbackDispatcher {
		public static void ExceptionHandler(Exception e) {
			Console.WriteLine(e.Message);
		}
	}
}
