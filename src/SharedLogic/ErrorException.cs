/*
 * Exception that pairs its message with an error code; Line and Column start at zero.
 */
using UnityEngine;
using System;

namespace SharedLogic {
	public class ErrorException : Exception {
		public string 	ErrorCode;
		public int 		Line;
		public int 		Column;

		public ErrorException(string message, string errorCode)
			: base(message) {
			ErrorCode = errorCode;
		}
	}
}
